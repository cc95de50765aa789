/*
 * Binds one chat room list cell to the ChatRoom item at its index and wires its join and profile
 * buttons. It shows the avatar, name, age, member count, title, gender icon and applied mark. Both
 * buttons act on the item last bound, and a refresh redraws only the cell whose index matches.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using UnityEngine.Events;

public class ChatRoomItem : MonoBehaviour
{
  public GameObject ic_Background;   // 品項
  public Image ic_Head_Field;
  public RawImage ic_Head;
  public Button ic_Head_Button;
  public Image ic_IsApplied;
  public Text ic_Name; // 品項名稱
  public Text ic_Age;

  public Image ic_Girl;
  public Image ic_Boy;
  public Text ic_Count; // 參加人數
  public Text ic_Title;
  public Button Add_ChatRoom;  // 加入按鈕
  public Text ic_TableFull; // 人數已滿

  List<NewcbPartyData> _items;
  NewcbPartyData _item;
  int _idx;

  void ScrollCellIndex(int idx)
  {
    gameObject.name = "Cell " + idx;
    _idx = idx;

    // Items are fetched from the ChatRoom singleton, and listeners attached, only while the local
    // list is null or empty.
    if (_items == null || _items.Count == 0)
    {
      _items = ChatRoom.Instance._Items;
      Add_ChatRoom.onClick.AddListener(ButtonJoinChatRoom);
      ic_Head_Button.onClick.AddListener(ButtonViewPersonalData);
    }
    if (_items != null && _items.Count > 0)
    {
      bool isShowHead = idx < _items.Count;
      ic_Head_Field.gameObject.SetActive(isShowHead);
      // An index past the list end hides the head field and leaves the other fields as they were.
      if (!isShowHead)
        return;
      _item = _items[idx];
      ic_Head_Field.enabled = false;

      ImageManageExtension.LoadPersonalImage(ic_Head, _item.CardID, _item.FBID);
      
      ic_IsApplied.gameObject.SetActive(Convert.ToBoolean(_item.Applied));
      ic_Name.text = _item.NickName;
      ic_Age.text = _item.Age.ToString();
      ic_Count.text = _item.Count.ToString();
      ic_Title.text = _item.Title;

      bool isMale = _item.IsBoy;
      ic_Boy.gameObject.SetActive(isMale);
      ic_Girl.gameObject.SetActive(!isMale);

      // True means there is still room: a Count of 249 shows the join button, while 250 hides it
      // and shows the full label.
      bool isTableFull = _item.Count < 250;
      Add_ChatRoom.transform.gameObject.SetActive(isTableFull);
      ic_TableFull.enabled = !isTableFull;
    }
  }
  void ButtonJoinChatRoom()
  {
    if (_item.Count < 250)
    {
      PlayerControl.CurrentControl.Send_AddChatRoom(_item.SN, _item.CardID);
    }
  }
  void ButtonViewPersonalData()
  {
    CommonObject<Character>.Object.OpenUI(_item.CardID);
  }

  void UpdateNewcbPartyItem(int idx)
  {
    if (idx == _idx)
      ScrollCellIndex(idx);
  }
}
