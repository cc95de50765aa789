/*
 * Defines a friend-bar record and the item that displays it. ShowStatic selects the look: 0 shows
 * the head and name, 1 an add-friend slot, and 2 an empty slot. Clicking a status 0 entry calls
 * MainObj.Init with its CardID to show that card's building.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuildFriend
{
	public string	FacebookUserID;
	public uint		CardID;
	public string	Name;
	// 0:正常顯示 1:加一位朋友 
	public byte		ShowStatic;
	
	/// <summary>
	/// Only ShowStatic is set here; FacebookUserID, CardID and Name keep their defaults (null, 0,
	/// null) until the caller assigns them.
	/// </summary>
	public BuildFriend(byte _static)
	{
		this.ShowStatic = _static;
	}
}
/// <summary>
/// Friend item.
/// </summary>
public class BuildFriendItem : MonoBehaviour 
{
	public Button		ItemClick;
	public RawImage 	Head;
	public Text			FName;
	public GameObject	AddFriend;
	public GameObject	AddSpace;
	public Text			AddCost;
	public UI_Building  MainObj;

	private BuildFriend Data;
	//-----------------
	private void Awake()
	{
		ItemClick.onClick.AddListener(ItemOnClick);
		
		Head.gameObject.SetActive(false);
		FName.gameObject.SetActive(false);
		AddFriend.gameObject.SetActive(false);
		AddSpace.gameObject.SetActive(false);
	}
	//-----------------
	public void SetData( BuildFriend data)
	{
		
		// Everything is hidden first so that a reused item drops its previous look. A ShowStatic
		// above 2 leaves the item fully hidden.
		Head.gameObject.SetActive(false);
		FName.gameObject.SetActive(false);
		AddFriend.gameObject.SetActive(false);
		AddSpace.gameObject.SetActive(false);
		this.Data = data;
		switch( data.ShowStatic)
		{
		case 0:
			Head.gameObject.SetActive(true);
			FName.gameObject.SetActive(true);
			break;
		case 1:
			AddFriend.gameObject.SetActive(true);
			break;
		case 2:
			AddSpace.gameObject.SetActive(true);
			break;
		}
	}
	//-----------------
	private void ItemOnClick()
	{
		switch( Data.ShowStatic)
		{
		case 0:
			// 正常朋友
			MainObj.Init(Data.CardID);
			break;
		case 1:
			// 加好友
			break;
		case 2:
			// 空白
			break;
		}
	}
}
