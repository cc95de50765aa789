/*
 * Drives the building screen: it switches between the player's own building and a visited one, and
 * rebuilds the friend bar from BuildManager's friend data. It also colours the elevator picture
 * red while the floor list moves and gray at rest. Awake binds the buttons, sets the own/visit
 * visibility and calls Init, which records the shown card id, flips the same visibility and calls
 * ResetFriend. Floor motion is tracked by drag callbacks when the list has no inertia, and by
 * polling its velocity in FixedUpdate when it has.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class UI_Building : MonoBehaviour
{
	[Header("標題列")]
	public RawImage			Head;
	public Text				Lv;
	public Text				BuildName;
	public Text				Reputation;
	public Text     		TotalValue;
	
	public CurrencySystem	currency;
	public BuildEnergy 		energy;
	
	[Header("功能列")]
	public GameObject 	  MainHint;
	public Button    	  Exchange;
	public Button			BuildEvent;
	public Button		    BuildBag;
	public Button			BuildMall;
	public Button			AskHelp;
	public Button			SendGift;
	public Button			Message;
	
	[Header("切換")]
	public Button			BuildSwitch;
	public GameObject		Resource;
	public GameObject		Visit;
	public GameObject		GoHome;
	public GameObject		GoOut;
	
	[Header("朋友列")]
	public Button			AddFriend;
	public Button			Search;
	public Button 			MoveLeft;
	public Button			MoveRight;
	public GameObject       FriendItem;
	public GameObject		FriendParent;
	public ScrollRect		FriendRect;
	
	[Header("樓層")]
	public LoopVerticalScrollRect 	FloorObj;
	public RawImage 		Elevator;
	
	private uint		MyCardID;
	private uint		NowCardID ;
	private bool		MyBuilding = true;
	private List<BuildFriend> FriendDataList = new List<BuildFriend>();
	private BuildFriendItem[] friendlist;
	//-------------------------
	private void Awake()
	{
		// RemoveAllListeners clears only listeners added from code, not ones set in the inspector.
		// Clearing first leaves each button with a single code-added handler from this class.
		Exchange.onClick.RemoveAllListeners();
		BuildEvent.onClick.RemoveAllListeners();
		BuildBag.onClick.RemoveAllListeners();
		BuildMall.onClick.RemoveAllListeners();
		AskHelp.onClick.RemoveAllListeners();
		SendGift.onClick.RemoveAllListeners();
		Message.onClick.RemoveAllListeners();
		
		BuildSwitch.onClick.RemoveAllListeners();
		AddFriend.onClick.RemoveAllListeners();
		Search.onClick.RemoveAllListeners();
		MoveLeft.onClick.RemoveAllListeners();
		MoveRight.onClick.RemoveAllListeners();

		Exchange.onClick.AddListener(ExchangeClick);
		BuildEvent.onClick.AddListener(BuildEventClick);
		BuildBag.onClick.AddListener(BuildBagClick);
		BuildMall.onClick.AddListener(BuildMallClick);
		AskHelp.onClick.AddListener(AskHelpClick);
		SendGift.onClick.AddListener(SendGiftClick);
		Message.onClick.AddListener(MessageClick);
		
		BuildSwitch.onClick.AddListener(BuildSwitchClick);
		AddFriend.onClick.AddListener(AddFriendClick);
		Search.onClick.AddListener(SearchClick);
		MoveLeft.onClick.AddListener(MoveLeftClick);
		MoveRight.onClick.AddListener(MoveRightClick);

		Resource.SetActive(MyBuilding );
		Visit.SetActive(!MyBuilding );
		GoHome.SetActive(!MyBuilding);
		GoOut.SetActive(MyBuilding);
		AddFriend.gameObject.SetActive(!MyBuilding);

		MainHintStatus();
		
		// With inertia off the list stops when the drag ends, so begin-drag and end-drag are
		// enough to colour the elevator. With inertia on it keeps moving after release, which
		// FixedUpdate covers by checking velocity.
		if ( !FloorObj.inertia ) 
		{
			FloorObj.beginDragCommand = FloorObjDrag;
			FloorObj.endDragCommand = FloorObjFinishDrag;
		}

		Init (MyCardID);
	}
	//-------------------------
	public void Init(uint iCardID)
	{
		NowCardID = iCardID;
		// MyBuilding is recomputed from the id on each call. The own-building controls (Resource,
		// GoOut) and the visitor controls (Visit, GoHome, AddFriend) are always set opposite to
		// each other.
		MyBuilding = (MyCardID == iCardID);
		Resource.SetActive(MyBuilding);
		Visit.SetActive(!MyBuilding );
		GoHome.SetActive(!MyBuilding);
		GoOut.SetActive(MyBuilding);
		AddFriend.gameObject.SetActive(!MyBuilding);
		MainHintStatus();
		ResetFriend();
	}
	//--------------
	public void ResetFriend()
	{
		// Every existing item is first hidden and moved out to FriendParent's parent. Items beyond
		// the new friend count therefore stay out of the bar until a later call needs them.
		if (friendlist != null && friendlist.Length > 0) 
		{
			for (int i=0;i<friendlist.Length;i++) 
			{
				friendlist[i].gameObject.SetActive (false);
				friendlist[i].transform.SetParent(FriendParent.transform.parent);
			}
		}
		FriendDataList = BuildManager.Instance.FriendData;
		for (int i=0;i<FriendDataList.Count;i++) 
		{
			
			if ( friendlist == null)
			{
				// A new item is created only when the cached array is missing or too short, after
				// which the array is re-read from FriendParent's children. SetParent makes each
				// item the last sibling, and re-attached items were appended in order, so index i
				// still lines up. For example, with 3 cached items and 5 friends, items 0–2 are
				// re-attached and new ones are created at i 3 and 4.
				var itemX = UnityEngine.Object.Instantiate(FriendItem);
				itemX.transform.SetParent(FriendParent.transform);
				itemX.SetActive (true);
				itemX.transform.localScale = Vector3.one;
				friendlist = FriendParent.GetComponentsInChildren<BuildFriendItem> ();
			}
			else if(friendlist.Length <= i)
			{
				var itemX = UnityEngine.Object.Instantiate(FriendItem);
				itemX.transform.SetParent(FriendParent.transform);
				itemX.SetActive (true);
				itemX.transform.localScale = Vector3.one;
				friendlist = FriendParent.GetComponentsInChildren<BuildFriendItem> ();
				
			}
			else
			{
				friendlist [i].transform.SetParent (FriendParent.transform);
				friendlist [i].gameObject.SetActive (true);
			}

			friendlist[i].SetData(FriendDataList[i]);
		}
	}
	private void FloorObjDrag(UnityEngine.EventSystems.PointerEventData eventData )
	{
		Elevator.color = Color.red;
	}
	private void FloorObjFinishDrag(UnityEngine.EventSystems.PointerEventData eventData )
	{
		Elevator.color = Color.gray;
	}
	//---------------------------------------
	void FixedUpdate()
	{
		if (FloorObj.inertia) 
		{
			if( FloorObj.velocity == Vector2.zero)
			{
				Elevator.color = Color.gray;
			}
			else
			{
				Elevator.color = Color.red;
			}
		}

		BuildName.text =  FloorObj.verticalNormalizedPosition.ToString();
	}

	//------------------
	void MainHintStatus()
	{
		MainHint.SetActive(false);
	}
	//---------------------
	void ExchangeClick()
	{
	}
	//-----
	void BuildEventClick(){
	}
//-----
	void BuildBagClick(){
	}
//-----
	void BuildMallClick(){
	}
	//-----
	void AskHelpClick(){
	}
	//-----
	void SendGiftClick(){
	}
	//-----
	void MessageClick(){
	}
	//-----
	void BuildSwitchClick(){
		// Toggles between the own building and the hard-coded card id passed below.
		if (NowCardID != MyCardID) 
		{
			Init (MyCardID);
		}
		else 
		{
			Init (12345);
		}
	}
	//-----
	void AddFriendClick(){
	}
	//-----
	void SearchClick(){
	}
	//-----
	void MoveLeftClick()
	{
		var Rect   = FriendRect.GetComponent<RectTransform>();
		var Border = FriendItem.GetComponent<RectTransform>();

		// The step is the item width over the viewport width, halved, in normalized scroll units.
		// A 100-wide item in a 400-wide view moves 0.125 per click, and a position at or below one
		// step snaps to 0.
		float Move =  Border.sizeDelta.x/Rect.sizeDelta.x/2 ;
		

		if( FriendRect.horizontalNormalizedPosition > Move)
		{
			FriendRect.horizontalNormalizedPosition -=  Move;
		}
		else
		{
			FriendRect.horizontalNormalizedPosition = 0;
		}
	}
	//-----
	void MoveRightClick()
	{
		
		var Rect   = FriendRect.GetComponent<RectTransform>();
		var Border = FriendItem.GetComponent<RectTransform>();
		
		float Move = Border.sizeDelta.x/Rect.sizeDelta.x/2 ;
		
		// Mirrors MoveLeftClick: it moves by the same step and snaps to 1 when no more than one
		// step remains.
		if( 1- FriendRect.horizontalNormalizedPosition > Move)
		{
			FriendRect.horizontalNormalizedPosition +=  Move;
		}
		else
		{
			FriendRect.horizontalNormalizedPosition = 1;
		}
	}
	//-----
}
