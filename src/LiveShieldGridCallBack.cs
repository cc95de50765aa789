/*
 * Shows one blocked user from Live.Instance.ShieldList in a row, and on click sends a
 * cancel-shield request for that user.
 */
using UnityEngine;
using UnityEngine.UI;

public class LiveShieldGridCallBack : MonoBehaviour {
  public GameObject Self;
  public RawImage Pic;
  public GameObject Applied;
  public Text Name;
  public Text CityAge;
  public Button UnShieldBtn;
  public Text BtnText;
  const int Message_689 = 689;
  private ShieldedData data;
  private void Start() {
    BtnText.text = R_String.Get(Message_689);
    UnShieldBtn.onClick.AddListener(UnShieldClick);
  }

  private void ScrollCellIndex(int idx) {
    data = Live.Instance.ShieldList[idx];
    // A null entry returns early and leaves the row's earlier contents in place.
    if (data == null) {
      return;
    }
    Pic.LoadPersonalImage(data.CardID, data.FBID);
    Applied.SetActive(data.Applied == 1);
    Name.text = data.NickName;
    // The city name is looked up by CityID and shown before the age, separated by a space.
    CityAge.text = string.Format("{0} {1}", CStr.CityName[data.CityID], data.Age);
  }

  private void UnShieldClick() {
    // A CardID of 0 sends no request.
    if (data.CardID != 0) {
      Live.Instance.Protocol_ShieldOne(data.CardID, ShieldType.Cancel);
    }
  }
}
