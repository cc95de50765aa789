/*
 * Drives the chat room screen's ambient doll animation and incoming gift effects. Awake records
 * the start positions of each of the ten dolls' body, decoration and name. FixedUpdate then swings
 * every doll side to side or bobs it up and down, switching mode after a random number of cycles.
 * Gift IDs come from GiftManager through CheckGiftLight. Small effects spawn at once with a
 * position tween, while large ones play one at a time and are parked in WaitLight when another
 * effect is up. Light maps each spawned effect's expiry time to its object, and Update destroys
 * expired ones and replays the parked queue once Light is empty.
 */
using MarchingBytes;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;
using System;

public class ChatRoomView : MonoBehaviour 
{
	// 標題列
	[Header("標題列")]
	public Text UIName;
	public Button BackBtn;
	public Text TextEmpty;//查無聊天室的提示文字
	public Text TextEmpty2;//聊天室滿房的提示文字

	// 跑馬燈
	[Header("跑馬燈")]
	public GameObject m_Marquee;
	public Text m_MarqueeText;

	// 介面切換系統按鈕區
	[Header("介面切換")]
	public GameObject PartyInfo;			//拍檔聊天室介面:FROM P2P
	public GameObject ChatRoomUIInfo;		//自訂聊天室介面:FROM ChatRoomUI
	public GameObject ManageRoomInfo;		//聊天室管理介面:FROM ManageRoomUI
	public GameObject AboutPersonInfo;		//關於此人介面:FROM AboutWho
	public GameObject QuestionsInfo;		//初次導引介面
	public GameObject AnswerInfo;			//初次導引回應介面

	//清單捲動區
	[Header("清單捲動區")]
	public GameObject ic_ScrollItem;
	public LoopVerticalScrollRect ic_ScrollRect;

	public GameObject ic_ChatRoomScrollItem;
	public LoopVerticalScrollRect ic_ChatRoomScrollRect;

	public GameObject ic_ShieldedScrollItem;//被踢出自訂聊天室
	public LoopVerticalScrollRect ic_ShieldedScrollRect;

	// 開啟聊天室
	[Header("開啟聊天室")]
	public Button Open_ChatRoom;
	public GameObject SignupChatRoomUI;
	public Button SignupBtn;
	public Button SignupCancelBtn;
	public InputField SignupChatRoomName;//自訂聊天室名稱

	//自訂聊天室內部
	public Button ic_Management;		//開啟自訂聊天室管理介面
	public Button TalkBtn;				//聊天介面(有公仔
	public Text m_Title;
	public Text m_Count;
	public Text m_ShieldedRule;

	// 宣傳推廣
	[Header("宣傳推廣")]
	public Button SpreadBtn;
	public GameObject SpreadObj;
	public Dropdown ic_Fans;
	public Text ic_Fans_Text;
	public InputField InputSpreadMsg;
	public Button SendSpreadBtn;

	public GameObject DropdownTemplate;//下拉式選單UI
	public GameObject VoteObj;//投票介面
	public Text VoteTitle;
	public Text VoteContend;
	public Button CancelVote;
	public Button SendVote;

	// 官方聊天室
	[Header("官方聊天室")]
	public GameObject MainItem;

	public RawImage ic_Head;

	// 官方聊天室文字顯示
	public Text main_Title;
	public Text main_Count;		//GM體驗室人數
	public Text main_Name;		//發言玩家名
	public Text main_TableFull;	//提示自訂聊天室已達上限
	public Button Add_MainChatRoom;

	// 關於此人
	[Header("關於此人")]
	public Button HideAboutPerson;

	public Image ab_Head_Field;
	public RawImage ab_Head;
	public Text ab_Name;
	public Text ab_CityName;
	public Button ab_HideBtn;
	public Button ab_TrackOffBtn;
	public Text ab_TrackText;
	public Image ab_IsApplied;

	// 留言輸入框
	[Header("留言輸入框")]
	public GameObject DialogObj;
	public InputField InputMsg;
	public Button SendBtn;
	public Button OpenEmoji;
	public Button CloseDialog;
	public Text Questions;
	public Text Answer;
	public Button GiftBton;

	// 收禮專用區
	[Header("收禮")]
	public GameObject GiftObj;				// 送禮物的物件，彈出來的那種
	public Image GiftPic;					// 要更換成對應的圖片
	public RawImage[] FbIconPic = new RawImage[10];			// 10個角色

	// 公仔區
	[Header("公仔區")]
	public GameObject[] ic_Doll = new GameObject[10];		// GameObject
	public Image[] ic_DollPic = new Image[10];				// Image
	public Image[] ic_DollPic2 = new Image[10];				// 身體裝飾Image
	public Text[] ic_DollName = new Text[10];				// 角色名字
	public Button[] ic_DollButton = new Button[10];			// 指定哪一位角色
	public DollStage[] _DollStage = new DollStage[10];		// 角色動作階段姿態

	// 效果特效用引發的特效
	public PrefabSlot[] ic_EffectSolt = new PrefabSlot[10];		// 顯示效果位置

	// 表情區
	public Button[] Emoji_Btn = new Button[10];				// 表情按鍵

	//檢查目前光是否要關閉
	Dictionary<DateTime, GameObject> Light = new Dictionary<DateTime, GameObject>();

	// 再次確認光的狀態
	List<byte> WaitLight = new List<byte>();

	void Awake()
	{
		ChatRoomUIInfo.SetActive(false);
		PartyInfo.SetActive(true);		//拍檔聊天室介面
		VoteObj.SetActive(false);		//投票介面
		for(int i = 0; i < 10; i++)
		{
			// Random.Range with ints excludes the maximum, so each doll starts with 4 to 14 cycles
			// before its first mode switch.
			_DollStage[i] = new DollStage();
			_DollStage[i].InitPos = ic_DollPic[i].transform.localPosition;
			_DollStage[i].InitPos2 = ic_DollPic2[i].transform.localPosition;
			_DollStage[i].InitPos3 = ic_DollName[i].transform.localPosition;
			_DollStage[i].count = UnityEngine.Random.Range(4, 15);
		}
	}

	void Update()
	{
		// Parked large effects are replayed only once Light is empty, so they never overlap an
		// effect that is still showing.
		if(Light.Count != 0)
		{
			// 檢查是否有現在展示的禮物
			if(GiftManager.Instance.HasShow == true)
			{
				CheckGiftLight();
			}

			// At most one expired effect is removed per frame; the break also ends the enumeration
			// right after Remove, since continuing to enumerate a Dictionary after changing it
			// throws.
			foreach(DateTime dt in Light.Keys)
			{
				if (DateTime.Now >= dt)
				{
					GameObject.Destroy(Light[dt]);
					Light.Remove(dt);
					break;
				}
			}
		}
		else if(WaitLight.Count != 0)		// 再次檢查用，因為光是串流播放的
		{
			ReCheckWaitList();
		}
	}

	void FixedUpdate()
	{
		for(int i = 0; i < 10; i++)
		{
			// Stage 0 swings the doll horizontally and stage 1 bobs it vertically. Both decrement
			// count once per full cycle and, at zero, reset all three parts to their start
			// positions and switch to the other stage with a fresh count.
			switch(_DollStage[i].Stage)
			{
			case 0:
				// Only the body image flips and jumps by its preferredWidth at each turn; the
				// decoration and name just step with it. Example with InitPos.x 0 and width 100:
				// the body steps left 0.5 per tick to -20, flips and jumps to -120, steps right to
				// -80, then flips back and jumps to +20 before heading left again.
				if(_DollStage[i].toRight == true)
				{
					if(ic_DollPic[i].transform.localPosition.x >= (_DollStage[i].InitPos.x - ic_DollPic[i].preferredWidth + 20))
					{
                        ic_DollPic[i].transform.localScale = new Vector3(1, 1, 1);
						ic_DollPic[i].transform.localPosition = new Vector2(ic_DollPic[i].transform.localPosition.x + ic_DollPic[i].preferredWidth, _DollStage[i].InitPos.y);
						_DollStage[i].toRight = false;
						_DollStage[i].count--;
						if(_DollStage[i].count <= 0)
						{
							// Stage 0 only ends here, after scale is set back to 1 and toRight to
							// false, and stage 1 also exits with toRight false, so a stage 0
							// entered from stage 1 begins moving left unflipped.
							_DollStage[i].Stage = 1;
							_DollStage[i].count = UnityEngine.Random.Range(4, 15);
							ic_DollPic[i].transform.localPosition = new Vector2(_DollStage[i].InitPos.x, _DollStage[i].InitPos.y);
							ic_DollPic2[i].transform.localPosition = new Vector2(_DollStage[i].InitPos2.x, _DollStage[i].InitPos2.y);
							ic_DollName[i].transform.localPosition = new Vector2(_DollStage[i].InitPos3.x, _DollStage[i].InitPos3.y);
						}
					}
					else
					{
						ic_DollPic[i].transform.localPosition = new Vector2(ic_DollPic[i].transform.localPosition.x + 0.5f, _DollStage[i].InitPos.y);
						ic_DollPic2[i].transform.localPosition = new Vector2(ic_DollPic2[i].transform.localPosition.x + 0.5f, _DollStage[i].InitPos2.y);
						ic_DollName[i].transform.localPosition = new Vector2(ic_DollName[i].transform.localPosition.x + 0.5f, _DollStage[i].InitPos3.y);
					}
				}
				else
				{
					if(ic_DollPic[i].transform.localPosition.x <= _DollStage[i].InitPos.x - 20)
					{
                        ic_DollPic[i].transform.localScale = new Vector3(-1, 1, 1);
						ic_DollPic[i].transform.localPosition = new Vector2(ic_DollPic[i].transform.localPosition.x - ic_DollPic[i].preferredWidth, _DollStage[i].InitPos.y);
						_DollStage[i].toRight = true;
					}
					else
					{
						ic_DollPic[i].transform.localPosition = new Vector2(ic_DollPic[i].transform.localPosition.x - 0.5f, _DollStage[i].InitPos.y);
						ic_DollPic2[i].transform.localPosition = new Vector2(ic_DollPic2[i].transform.localPosition.x - 0.5f, _DollStage[i].InitPos2.y);
						ic_DollName[i].transform.localPosition = new Vector2(ic_DollName[i].transform.localPosition.x - 0.5f, _DollStage[i].InitPos3.y);
					}
				}
				break;
			case 1:
				// In stage 1, toRight set means moving down: each part moves 0.8 per tick between
				// InitPos.y - 10 and InitPos.y + 10, about 25 ticks per leg, and count drops at
				// the bottom turn.
				if(_DollStage[i].toRight == true)
				{
					if(ic_DollPic[i].transform.localPosition.y <= (_DollStage[i].InitPos.y - 10f))
					{
						_DollStage[i].toRight = false;
						_DollStage[i].count--;
						if(_DollStage[i].count <= 0)
						{
							_DollStage[i].Stage = 0;
							_DollStage[i].count = UnityEngine.Random.Range(4, 15);
							ic_DollPic[i].transform.localPosition = new Vector2(_DollStage[i].InitPos.x, _DollStage[i].InitPos.y);
							ic_DollPic2[i].transform.localPosition = new Vector2(_DollStage[i].InitPos2.x, _DollStage[i].InitPos2.y);
							ic_DollName[i].transform.localPosition = new Vector2(_DollStage[i].InitPos3.x, _DollStage[i].InitPos3.y);
						}
					}
					else
					{
						ic_DollPic[i].transform.localPosition = new Vector2(_DollStage[i].InitPos.x, ic_DollPic[i].transform.localPosition.y - 0.8f);
						ic_DollPic2[i].transform.localPosition = new Vector2(_DollStage[i].InitPos2.x, ic_DollPic2[i].transform.localPosition.y - 0.8f);
						ic_DollName[i].transform.localPosition = new Vector2(_DollStage[i].InitPos3.x, ic_DollName[i].transform.localPosition.y - 0.8f);
					}
				}
				else
				{
					if(ic_DollPic[i].transform.localPosition.y >= (_DollStage[i].InitPos.y + 10f))
					{
						_DollStage[i].toRight = true;
					}
					else
					{
						ic_DollPic[i].transform.localPosition = new Vector2(_DollStage[i].InitPos.x, ic_DollPic[i].transform.localPosition.y + 0.8f);
						ic_DollPic2[i].transform.localPosition = new Vector2(_DollStage[i].InitPos2.x, ic_DollPic2[i].transform.localPosition.y + 0.8f);
						ic_DollName[i].transform.localPosition = new Vector2(_DollStage[i].InitPos3.x, ic_DollName[i].transform.localPosition.y + 0.8f);
					}
				}
				break;
			}
		}
	}

	/// <summary>
	/// Destroys every effect currently shown; parked IDs in WaitLight are kept and go through
	/// ReCheckWaitList from Update once Light is empty.
	/// </summary>
	public void OnHide()
	{
		foreach(GameObject obj in Light.Values)
		{
			GameObject.Destroy(obj);
		}
		Light.Clear();
	}

	/// <summary>
	/// Passes each parked ID to GiftManager.SetGiftList, empties the queue, then calls
	/// CheckGiftLight so those effects can be shown now that Light is empty.
	/// </summary>
	private void ReCheckWaitList()
	{
		if(WaitLight.Count == 0) return;
		for(int i = 0; i < WaitLight.Count; i++)
		{
			GiftManager.Instance.SetGiftList(WaitLight[i]);
		}
		WaitLight.Clear();
		CheckGiftLight();
	}

	// 送禮物，在其他功能時就會幫忙啟動了
	public void CheckGiftLight()
	{
		List<byte> GiftIDs;
		// Nothing is shown when TryShowGetGiftLight returns false; otherwise each returned ID goes
		// through ShowGetGiftLight, which may park large ones.
		if(GiftManager.Instance.TryShowGetGiftLight(out GiftIDs) == true)
		{
			for(int i = 0; i < GiftIDs.Count; i++)
			{
				ShowGetGiftLight(GiftIDs[i]);
			}

			GiftIDs.Clear();
			GiftIDs = null;
		}
	}

	private void ShowGetGiftLight(byte GiftID)
	{
		R_Gift tmpgift = TableData.GetData<R_Gift>(GiftID);
		// SendLight picks the effect size. Values up to 3 spawn a small effect near a screen side
		// with a tween, and larger values spawn a full effect at a fixed spot. In both cases child
		// SendLight - 1 of the clone is the one enabled.
		if(tmpgift.SendLight <= 3)
		{
			GiftPic.enabled = false;
			GiftPic.LoadSprite(tmpgift.IconName);

			GameObject gift = GameObject.Instantiate(GiftObj);
			// The clone is named by gift ID so the large-effect branch can tell whether that gift
			// is already on screen.
			gift.name = GiftID.ToString();
			gift.transform.SetParent(GiftObj.transform.parent);
			int tmpposX = UnityEngine.Random.Range(-50,50);
			// Pushes x 380 units away from center on the side of its sign. Range(-50, 50) yields
			// -50 to 49, so -10 becomes -390 and 20 becomes 400, leaving x in -430 to -381 or 380
			// to 429.
			tmpposX = tmpposX < 0? tmpposX - 380: tmpposX + 380;
			gift.transform.localPosition = (Vector3.right * tmpposX) + (Vector3.up * UnityEngine.Random.Range(50,100));
			gift.transform.localScale = GiftObj.transform.localScale;

			// 根據效果大小設定畫面
			gift.transform.GetChild(tmpgift.SendLight - 1).gameObject.SetActive(true);
			Image img = gift.transform.GetChild(tmpgift.SendLight - 1).GetComponent<Image>();
			if(img != null) img.LoadSprite(tmpgift.IconName);

			gift.SetActive(true);
			uTools.uTweenPosition utp = gift.AddComponent<uTools.uTweenPosition>();
			utp.duration = 3f;
			utp.from = gift.transform.localPosition;
			utp.to = Vector3.down * UnityEngine.Random.Range(0,150) + Vector3.right * UnityEngine.Random.Range(-50, 50);
			utp.method = uTools.EaseType.easeInOutExpo;
			// Once in Light, the object is destroyed by Update when its time key passes, or by
			// OnHide.
			GiftManager.AddLight(Light, gift);
		}
		else
		{
			// Large effects show one at a time. While any effect is showing, the ID is parked in
			// WaitLight, unless it is already parked or an effect with the same name is on screen.
			if(Light.Count != 0)
			{
				bool IsExist = false;
				if(WaitLight.Contains(GiftID) == false)
				{
					foreach(GameObject chk in Light.Values)
					{
						if(chk.name == GiftID.ToString())
						{
							IsExist = true;
						}
					}

					if(IsExist == false)
					{
						WaitLight.Add(GiftID);
					}
				}

				return;
			}

			GiftPic.enabled = false;

			GameObject gift = GameObject.Instantiate(GiftObj);
			gift.name = GiftID.ToString();
			gift.transform.SetParent(GiftObj.transform.parent);
			gift.transform.localPosition = (Vector3.right * 320) + (Vector3.down * 600);
			gift.transform.localScale = Vector3.one;

			// 根據效果大小設定畫面
			gift.transform.GetChild(tmpgift.SendLight - 1).gameObject.SetActive(true);
			gift.SetActive(true);
			// Keyed by its expiry 3.5 seconds from now, so Update destroys it after that.
			Light.Add(DateTime.Now.AddSeconds(3.5), gift);
			AudioClipManager.Instance.PlaySound(GlobalConst.GiftSendSound[tmpgift.SendLight]);
		}
	}

	// 收到對方邀約試試功能提示畫面關閉
	public void Close_QA()
	{
		// Shows the question panel with string 520, and WaitSec hides it again five seconds later.
		AnswerInfo.SetActive(false);
		QuestionsInfo.SetActive(true);
		Questions.text = R_String.Get(520);
		StartCoroutine(WaitSec());
	}

	private IEnumerator WaitSec()
	{
		yield return new WaitForSeconds(5);
		QuestionsInfo.SetActive(false);
	}
}
