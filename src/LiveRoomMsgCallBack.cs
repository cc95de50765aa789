/*
 * Lays out one live-room chat message from Live.Instance.TalkList by its index. Messages whose
 * CardID matches the room's host use the A2 layout and all others the A3 layout, with only one of
 * the two active. Each branch shows either a sticker or the text bubble, then sizes the bubble
 * from the message length. The item shown last is kept so the head button can ask for that
 * sender's details.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//直播聊天訊息
public class LiveRoomMsgCallBack : MonoBehaviour {
  //主播的聊天訊息
  public GameObject A2;
  public Image A2_Head_Field;
  public RawImage A2_Head;
  public Text A2_Name;
  public Image A2_EmojiNo;  
  public Image A2_MsgImage;
  public Text A2_Msg;
  public Image A2_IsApplied;
  public Button A2_AboutPerson;
  public LayoutElement A2_Layout;
  public LayoutElement A2_Layout_Text;
  //觀眾的聊天訊息
  public GameObject A3;
  public Image A3_Head_Field;
  public RawImage A3_Head;
  public Text A3_Name;
  public Image A3_EmojiNo;
  public Image A3_MsgImage;
  public Text A3_Msg;
  public Image A3_IsApplied;
  public Button A3_AboutPerson;
  public LayoutElement A3_Layout;
  public LayoutElement A3_Layout_Text;

  private TalkData _item;
  private uint _CardID;
  private int _idx;
  public List<TalkData> _TalkItems = new List<TalkData>();
  #region Built-In Method
  private void Start() {
    A2_AboutPerson.onClick.AddListener(ButtonAboutPerson);
    A3_AboutPerson.onClick.AddListener(ButtonAboutPerson);
  }

  private void ScrollCellIndex(int idx) {
    _CardID = Live.Instance.LiveMaster.CardID;
    _TalkItems = Live.Instance.TalkList;
    _item = _TalkItems[idx];

    // Host or audience is decided per message by comparing the sender with the current
    // LiveMaster's CardID.
    if (_CardID == _item.CardID) {//主播訊息
      A2.SetActive(true);
      A3.SetActive(false);
      A2_Head.LoadPersonalImage (_item.CardID, _item.FBID);
      A2_Name.text = _item.NickName;
      A2_Msg.text = _item.Msg;
      A2_IsApplied.gameObject.SetActive(_item.Applied == 1);
      // A nonzero EmojiNo indexes GlobalConst.StickerSprite and hides the text and its bubble;
      // zero shows the text instead.
      if (_item.EmojiNo != 0) {
        A2_EmojiNo.gameObject.SetActive(true);
        A2_EmojiNo.LoadSprite(GlobalConst.StickerSprite[_item.EmojiNo]);
        A2_MsgImage.gameObject.SetActive(false);
        A2_Msg.gameObject.SetActive(false);
      } else {
        A2_EmojiNo.gameObject.SetActive(false);
        A2_MsgImage.gameObject.SetActive(true);
        A2_Msg.gameObject.SetActive(true);
      }
      // Width is 24 px per character, capped at 360; height adds 32 px per full 16 characters to
      // 35, by integer division. For 20 characters, 480 becomes 360 and the height is 1*32+35=67,
      // so the outer layout is 410 by 91 and the text 360 by 68. Length comes from Msg even when a
      // sticker is shown.
      int widthMax = (A2_Msg.text.Length) * 24;//中文寬24px
      if (widthMax >= 360) {
        widthMax = 360;
      }
      Vector3 textPos = new Vector3(widthMax, (A2_Msg.text.Length / 16 * 32) + 35, 0);//一行16個字,一個Y軸32點
      A2_Layout.preferredWidth = textPos.x + 50;//訊息調整
      A2_Layout.preferredHeight = textPos.y + 24;
      A2_Layout_Text.preferredWidth = textPos.x;
      A2_Layout_Text.preferredHeight = textPos.y + 1;
    } else {//觀眾訊息
      A2.SetActive(false);
      A3.SetActive(true);
      // Audience heads load through the PicRefresh handler on the head object, whereas the host
      // head loads its image directly.
      A3_Head.SendMessage("PicRefresh", _item, SendMessageOptions.DontRequireReceiver);
      A3_Name.text = _item.NickName;
      A3_Msg.text = _item.Msg;
      A3_IsApplied.gameObject.SetActive(_item.Applied == 1);
      A3_Name.text = _item.NickName;
      A3_Msg.text = _item.Msg;
      if (_item.EmojiNo != 0) {
        A3_EmojiNo.gameObject.SetActive(true);
        A3_EmojiNo.LoadSprite(GlobalConst.StickerSprite[_item.EmojiNo]);
        A3_MsgImage.gameObject.SetActive(false);
        A3_Msg.gameObject.SetActive(false);
      } else {
        A3_EmojiNo.gameObject.SetActive(false);
        A3_MsgImage.gameObject.SetActive(true);
        A3_Msg.gameObject.SetActive(true);
      }
      int widthMax = A3_Msg.text.Length * 24;//中文寬24px
      if (widthMax >= 360) {
        widthMax = 360;
      }
      // Same sizing as the host branch: 15 characters give 360 at most in width and a height of
      // 35, since 15/16 is 0.
      Vector3 textPos = new Vector3(widthMax, (A3_Msg.text.Length / 16) * 32 + 35, 0);//一行16個字,一個Y軸32點
      A3_Layout.preferredWidth = textPos.x + 50;//訊息調整
      A3_Layout.preferredHeight = textPos.y + 24;
      A3_Layout_Text.preferredWidth = textPos.x;
      A3_Layout_Text.preferredHeight = textPos.y + 1;
    }
  }
  #endregion

  private void ButtonAboutPerson() {
    // Clicking one's own message does nothing; any other sender's CardID is sent to request their
    // data.
    if (_item.CardID != PlayerControl.CurrentControl.PlayerData.CardID) {
      Live.Instance.Protocol_RequestDataFrame(_item.CardID);
    }
  }
}
