/*
 * Drives a personal stage screen: it wires the menu toggle, hides the side panels on start, and
 * animates incoming gift lights. Gift IDs come from GiftManager through CheckGiftLight, and each
 * one spawns a clone of GiftObj that is stored in Light under its expiry time. Update removes
 * expired clones one per frame. Once no light remains, Update pushes queued large-light IDs back
 * to GiftManager and asks for lights again. OnHide destroys every clone on screen but keeps the
 * queue.
 */
using UnityEngine;
using UnityEngine.UI;
using uTools;
using System;
using System.Collections.Generic;
using UnityEngine.Events;

public class PersonalStageView : MonoBehaviour {

    [Header("上UI")]
    public Text UIName;
    public Button BackBtn;
    public Button FeaturesBtn;
    public GameObject MenuObj;
    public Button FBtn01;
    public Button FBtn02;
    public Button FBtn03;
    public Text FText01;
    public Text FText02;
    public Text FText03;

    [Header("中UI")]
    public GameObject ControlObj;
    public LoopVerticalScrollRect VerticalScrollRect;
    public Button EditBtn;
    public GameObject EditObj;
    public Image EditPic;
    public GameObject NoVideo;
    public RawImage Poster;
    public Text NoVideoText;
    public Button NoVideoBtn;
    [Header("影片")]
    public GameObject YoutubeObj;
    public GameObject Video;
    public GameObject Content;
    public MediaPlayerCtrl MediaPlayerCtrl;
    public Button PlayBtn;
    public Button PauseBtn;
    public GameObject LRObject;
    public Button LeftBtn;
    public Button RightBtn;
    public Text SongName;
    public RawImage VideoPic;
    public YoutubeVideo YoutubeCtrl;
    public GameObject SeekBar;
    public GameObject VideoTools;
    public Button PauseButton;
    public Button FullScreenBtn;
    public Button EndScreenBtn;
    public Text VideoSeek;
    public Button SongMenu;
    public GameObject SongMenuObj;

    [Header("Tweener")]
    public MyCustomTweener SeekBgTweener;
    public MyCustomTweener FillTweener;
    public MyCustomTweener HandleTweener;
    public MyCustomTweener SeekBarBgTweener;

    [Header("下UI")]
    public Button MsgBtn;
    public Button GiftBtn;
    public Button VoteBtn;
    public GameObject VoteObj;
    public Text VoteTitle;
    public Text VoteContend;
    public Button SendVote;
    public Button CancelVote;

    [Header("介面切換")]
    public GameObject StageObj;
    public GameObject DonateUI;
    
    [Header("貢獻榜")]
    public GameObject DonateGrid;
    public Text NoDonate;
    public Text DonateTitle;
    public Text DonateText;
    public Text CmarmValue;
    public LoopVerticalScrollRect DonateVerticalScroll;
    [Header("留言輸入框")]
    public GameObject DialogObj;
    public Button CloseDialog;
    public InputField InputMsg;
    public Text DialogMessage;
    public Button SendBtn;

    [Header("收禮")]
    public GameObject GiftObj;
    public Image GiftPic;
    public Button[] SongBtn = new Button[5];
    public Image[]  SongBtnImg = new Image[5];

    [Header("貢獻榜前三名")]
    public GameObject[] RankTopThreeObj = new GameObject[3];
    public RawImage[] RankTopThreePic = new RawImage[3];
    public Text[] RankTopThreeName = new Text[3];
    public Text[] RankTopThreeCharm = new Text[3];
    public Image[] RankTopIcon_1 = new Image[3];
    public Image[] RankTopIcon_2 = new Image[3];
    public Image[] RankTopIcon_3 = new Image[3];
    public Text[] RankTopCount_1 = new Text[3];
    public Text[] RankTopCount_2 = new Text[3];
    public Text[] RankTopCount_3 = new Text[3];

    /// <summary>
    /// Keyed by expiry time. A light whose expiry time is already taken is moved on by one tick.
    /// </summary>
    private Dictionary<DateTime, GameObject> Light = new Dictionary<DateTime, GameObject>();
    /// <summary>
    /// Gift IDs of large lights (SendLight above 3) that arrived while another light was on screen;
    /// each ID is kept here at most once.
    /// </summary>
    private List<byte> WaitLight = new List<byte>();

    void Awake()
    {
        MenuObj.SetActive(false);
        ControlObj.SetActive(false);
        // Clearing the listeners first keeps a single toggle handler even if the button already
        // had listeners, since two toggles per click would cancel each other out.
        FeaturesBtn.onClick.RemoveAllListeners();
        FeaturesBtn.onClick.AddListener(() =>
        {
            MenuObj.SetActive(!MenuObj.activeSelf);
            AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
        });

        DonateUI.SetActive(false);
        DialogObj.SetActive(false);
        VoteObj.SetActive(false);
    }

    void Update()
    {
        // The queue is replayed only when the screen is empty, which is the condition
        // ShowGetGiftLight needs before it shows a large light.
        if (Light.Count == 0 && WaitLight.Count != 0)
        {
            ReCheckWaitList();
        }
        else if (Light.Count != 0)
        {
            if (GiftManager.Instance.HasShow)
            {
                CheckGiftLight();
            }

            // At most one expired light is removed per frame: removing from a dictionary while
            // enumerating it would throw on the next step, so the loop breaks right after the
            // removal.
            foreach (var Key in Light.Keys)
            {
                if (DateTime.Now >= Key)
                {
                    Destroy(Light[Key]);
                    Light.Remove(Key);
                    break;
                }
            }
        }
    }

    public void OnHide()
    {
        foreach (var G in Light.Values)
            Destroy(G);

        Light.Clear();
    }

    /// <summary>
    /// Hands every queued ID back to GiftManager, empties the queue, then shows whatever
    /// GiftManager now reports. The queue is cleared before CheckGiftLight runs, so an ID that gets
    /// queued again during that call is not wiped.
    /// </summary>
    void ReCheckWaitList()
    {
        if (WaitLight.Count == 0)
            return;

        for (int i = 0; i < WaitLight.Count; i++)
        {
            GiftManager.Instance.SetGiftList(WaitLight[i]);
        }

        WaitLight.Clear();

        CheckGiftLight();
    }

    /// <summary>
    /// Returns without action when TryShowGetGiftLight reports nothing. Otherwise every returned ID
    /// gets a light, and then the list is emptied in place, so that same list object is also empty
    /// for anyone else holding it.
    /// </summary>
    public void CheckGiftLight()
    {
        List<byte> GiftList;

        if (!GiftManager.Instance.TryShowGetGiftLight(out GiftList))
            return;

        for(int i = 0; i < GiftList.Count; i++)
        {
            ShowGetGiftLight(GiftList[i]);
        }

        GiftList.Clear();
        GiftList = null;
    }

    void ShowGetGiftLight(byte GiftID)
    {
        R_Gift Data = TableData.GetData<R_Gift>(GiftID);

        // SendLight 1 to 3 selects a small light, which is child SendLight - 1 of the template
        // (for example, SendLight 2 turns on child 1). Several small lights may be on screen at
        // once.
        if (Data.SendLight <= 3)
        {
            GiftPic.enabled = false;
            GiftPic.LoadSprite(Data.IconName);

            //創造
            GameObject Obj = Instantiate(GiftObj);
            Obj.name = GiftID.ToString();
            Obj.transform.SetParent(GiftObj.transform.parent);
            // The start x is Random.Range(0, 540) - 250, so it falls between -250 and 289; the
            // start y is Random.Range(400, 500) - 50, so it falls between 350 and 449.
            Obj.transform.localPosition = Vector3.right * (UnityEngine.Random.Range(0, 540) - 250) + Vector3.up * (UnityEngine.Random.Range(400, 500) - 50);
            Obj.transform.localScale = GiftObj.transform.localScale;
            Obj.transform.GetChild(Data.SendLight - 1).gameObject.SetActive(true);
            Image I = Obj.transform.GetChild(Data.SendLight - 1).GetComponent<Image>();
            if (I != null)
            {
                I.LoadSprite(Data.IconName);
            }
            Obj.SetActive(true);

            //設置位置Tweener
            uTweenPosition Tween = Obj.AddComponent<uTweenPosition>();
            Tween.duration = 3;
            Tween.from = Obj.transform.localPosition;
            // Over 3 seconds the light falls by 500 to 799 units and drifts sideways by -25 to 24.
            Tween.to = Obj.transform.localPosition + Vector3.down * UnityEngine.Random.Range(500, 800) + Vector3.right * (UnityEngine.Random.Range(0, 50) - 25);

            GiftManager.AddLight(Light, Obj);
        }
        else
        {
            // A large light is shown only on an empty screen. Otherwise its ID is queued, unless
            // it is already queued or a clone named with the same ID is still showing, which is
            // why clones are named after the gift ID.
            if (Light.Count > 0)
            {
                if (!WaitLight.Contains(GiftID))
                {
                    bool HasWait = false;
                    foreach (var item in Light.Values)
                    {
                        if(item.name == GiftID.ToString())
                        {
                            HasWait = true;
                        }
                    }

                    if(!HasWait)
                        WaitLight.Add(GiftID);
                }

                return;
            }

            GiftPic.enabled = false;

            GameObject Obj = Instantiate(GiftObj);
            Obj.name = GiftID.ToString();
            //設置物件座標、大小、物件可見
            Obj.transform.SetParent(GiftObj.transform.parent);
            Obj.transform.localPosition = Vector3.right * 320 + Vector3.down * 600;
            Obj.transform.localScale = Vector3.one;
            Obj.transform.GetChild(Data.SendLight - 1).gameObject.SetActive(true);
            Obj.SetActive(true);
            // Light was empty when this line is reached, so Add cannot meet a duplicate key; this
            // light expires after 3.5 seconds.
            Light.Add(DateTime.Now.AddSeconds(3.5f), Obj);

            // The sound table is indexed directly by SendLight, which is above 3 here, so the
            // table needs entries beyond index 3.
            AudioClipManager.Instance.PlaySound(GlobalConst.GiftSendSound[Data.SendLight]);
        }
    }

}
