/*
 * Fills one row of the live-room list and joins that room when its button is clicked.
 * ScrollCellIndex reads entry idx from Live.Instance's hot or tracked list, chosen by ClickKind,
 * and stores it in data. The join button later sends that stored entry, so a row must be filled
 * before it is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

//聊天室列表grid
public class LiveGridCallBack : MonoBehaviour {
  public GameObject[] Gender = new GameObject[2];
  public RawImage HeadPic;
  public GameObject IsApply;
  public Text LiveRoomName;

  public Text Name;
  public Text Age;
  public Text People;
  public Button JoinBtn;
  public Text JoinText;
  public GameObject Background;
  private LiveListData data;
  const int Message_680 = 680;
  private void Start() {
    JoinBtn.onClick.AddListener(() => {
      Live.Instance.Protocol_JoinLiveRoom(data);
    });
  }

  private void ScrollCellIndex(int idx) {
    if (Live.Instance.ClickKind == Live.ToggleClick.Hot_Live) {
      data = Live.Instance.LiveList_Hot[idx];
    } else {
      data = Live.Instance.LiveList_Track[idx];
    }
    // Stripes the list: the background shows on even rows only, e.g. idx 0 and 2 but not 1.
    Background.SetActive(idx % 2 == 0);
    IsApply.SetActive(data.Applied == 1);
    LiveRoomName.text = data.Title;
    Name.text = data.NickName;
    Age.text = data.Age.ToString();
    // Both icons are hidden first so a reused row never shows two; Gender 0 picks the first icon,
    // any other value the second.
    Gender[0].SetActive(false);
    Gender[1].SetActive(false);
    if (data.Gender == 0) {
      Gender[0].SetActive(true);
    } else {
      Gender[1].SetActive(true);
    }
    JoinText.text = R_String.Get(Message_680);
    People.text = data.People.ToString();
    // PicRefresh on the head picture object loads the image; DontRequireReceiver means nothing
    // fails if that object has no handler.
    HeadPic.SendMessage("PicRefresh", data, SendMessageOptions.DontRequireReceiver);
  }
}
