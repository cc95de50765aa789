/*
 * Runs a four-slot singer voting panel. SetInit hides it, wires each button to a fixed slot index
 * and tints the slots from hex strings looked up by key. OpenVoteView copies vote counts into
 * MatchManager.SingerList, fills one slot per singer and slides the panel in when votetime is
 * zero. ShowOut animates a clone away while hiding the real panel, resets IsReady and asks MatchUI
 * to flash its image mask. SelectSinger sends a vote only once the countdown is at zero and the
 * player's phone is bound.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class VotingPrefabSimple : MonoBehaviour
{
    private MatchManager _Match;

    public GameObject[] _SingerObj = new GameObject[4];
    public Button[] _Singer = new Button[4];
    public RawImage[] _Head = new RawImage[4];
    public Image[] _Picfield = new Image[4];
    public Text[] _Name = new Text[4];
    public Text _TipText;

    const int String_765 = 765;
    const int Color_1 = 760;
    const int Color_2 = 761;
    const int Color_3 = 762;
    const int Color_4 = 763;

    /// <summary>
    /// Set by MatchUI when it requests voting to open and cleared in ShowOut, so each round sends
    /// that request once.
    /// </summary>
    private bool isReady;

    public bool IsReady
    {
        get
        {
            return isReady;
        }
        set
        {
            isReady = value;
        }
    }  

    public void SetInit()
    {
        gameObject.SetActive(false);
        _TipText.text = R_String.Get(String_765);
        _Match = MatchManager.Instance;

        // Each lambda uses a literal index, so slot buttons map fixed to SingerList positions 0–3.
        _Singer[0].onClick.AddListener(() => { SelectSinger(0); });
        _Singer[1].onClick.AddListener(() => { SelectSinger(1); });
        _Singer[2].onClick.AddListener(() => { SelectSinger(2); });
        _Singer[3].onClick.AddListener(() => { SelectSinger(3); });

        _Picfield[0].color = hexToColor(R_String.Get(Color_1));
        _Picfield[1].color = hexToColor(R_String.Get(Color_2));
        _Picfield[2].color = hexToColor(R_String.Get(Color_3));
        _Picfield[3].color = hexToColor(R_String.Get(Color_4));
    }

    public void ShowIn()
    {
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
            uTools.uTweenPosition p = uTools.uTweenPosition.Begin(gameObject, new Vector3(0, 134, 0), Vector3.zero, 1, 0);
            p.duration = 0.5f;
            p.PlayForward();
            // Zeroing VoteTime keeps MatchUI's countdown in its zero branch and lets
            // SelectSinger's VoteTime check pass.
            _Match.VoteTime = 0;
        }
    }

    public void ShowOut()
    {
        isReady = false;
        // The clone takes the panel's place and sibling order to play the exit tween, so the real
        // panel can be hidden at once and reused. The clone is destroyed after 0.5 s, matching the
        // tween length.
        GameObject go = GameObject.Instantiate(gameObject);
        go.SetActive(true);
        go.transform.SetParent(gameObject.transform.parent);
        go.transform.localPosition = gameObject.transform.localPosition;
        go.transform.localScale = gameObject.transform.localScale;
        go.transform.GetComponent<RectTransform>().sizeDelta = transform.GetComponent<RectTransform>().sizeDelta;
        go.transform.SetSiblingIndex(gameObject.transform.GetSiblingIndex());
        gameObject.SetActive(false);

        uTools.uTweenPosition p = uTools.uTweenPosition.Begin(go, new Vector3(0, -67, 0), new Vector3(0, 134, 0), 1, 0);
        p.duration = 0.5f;
        p.PlayForward();

        GameObject.Destroy(go, 0.5f);
        _Match._UI.ShowImageMask();
    }

    public void OpenVoteView(List<SingerData> list, ushort votetime)
    {
        if (list == null || _Match.SingerList == null)
            return;

        for (int i = 0; i < list.Count; ++i)
        {
            // Counts are matched by singer No and written into the shared SingerList that the
            // slots display.
            int it = _Match.SingerList.FindIndex(x => x.No == list[i].No);
            _Match.SingerList[it].Votes = list[i].Votes;
        }

        // All four slots are hidden first, so slots beyond the current singer count stay hidden.
        for (int i = 0; i < 4; i++)
        {
            _SingerObj[i].SetActive(false);
        }
        for (int i = 0; i < _Match.SingerList.Count; i++)
        {
            //歌手圖片
            _SingerObj[i].SetActive(true);
            _Name[i].text = _Match.SingerList[i].NickName;
            _Head[i].LoadPersonalImage(_Match.SingerList[i].CardID, _Match.SingerList[i].FBID);
        }
        if (votetime == 0)
        {
            ShowIn();
        }
    }

    public static Color hexToColor(string hex)
    {
        // For example, "#FF800080" becomes "FF800080": r 255, g 128, b 0, and alpha 128 from the
        // eighth-digit pair. Six digits keep alpha at 255, and fewer than six make Substring
        // throw.
        hex = hex.Replace("0x", string.Empty);
        hex = hex.Replace("#", string.Empty);
        byte a = 255;
        byte r = byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
        byte g = byte.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
        byte b = byte.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
        if (hex.Length == 8)
        {
            a = byte.Parse(hex.Substring(6, 2), System.Globalization.NumberStyles.HexNumber);
        }
        return new Color32(r, g, b, a);
    }

    void SelectSinger(int idx)
    {
        if (_Match.SingerList.Count == 0) return;
        // Taps are ignored while the countdown is still running.
        if (_Match.VoteTime != 0)
            return;
        if (PlayerControl.CurrentControl.PlayerData.PhoneIsTied == false)
        {
            // An unbound phone gets a dialog whose action closes the match UI and opens the
            // character editor instead of voting.
            MessageDialog.Show(473, null, () => { _Match.CloseMatchUI(); CommonObject<CharacterEdit>.Object.OpenUI(); }, null);
        }
        else
        {
            // idx indexes SingerList directly, matching the slot order OpenVoteView laid out.
            SingerData data = _Match.SingerList[idx];
            PlayerControl.CurrentControl.Send_Vote_for_Singer(data.No, data.CardID);
            AudioClipManager.Instance.PlaySound(GlobalConst.soundVoteSuccess);
        }
    }
}
