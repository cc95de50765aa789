/*
 * Runs a live-stream screen's idle doll animation and its gift light effects, on top of a large
 * set of UI references assigned in the inspector. Awake records the starting positions of 11 front
 * and 38 back dolls. FixedUpdate then steps each doll through sideways swings and vertical bobs,
 * switching modes after a random count of cycles. Gift lights come from GiftManager:
 * CheckGiftLight takes the pending gift IDs, and ShowGetGiftLight clones GiftObj for each one,
 * either as a floating small light or as a single strong light with a sound. The Light dictionary
 * maps each light to its expiry time, and Update destroys lights once they expire. WaitLight holds
 * strong-light IDs that arrived while other lights were showing, and Update resends them once
 * Light is empty; OnHide clears the shown lights but keeps that queue.
 */
using System.Collections.Generic;
using uTools;
using UnityEngine;
using UnityEngine.UI;

//直播prefab
public class LiveView : MonoBehaviour
{
    #region Header
    /// <summary>
    /// The fields below are scene references assigned in the inspector. The methods of this class
    /// use the doll arrays, GiftObj, GiftPic and the three objects hidden in Start.
    /// </summary>
    [Header("上UI")]
    public Button BackBtn;
    public Text Title;
    public Button CreateBtn;
    public Text CreateBtnText;
    public Button ManagerBtn;
    public Button MenuBtn;
    public Button SystemBtn;
    public Button ReportBtn;
    public GameObject MenuObj;
    [Header("直播列表")]
    public GameObject LiveListSelf;
    public GameObject Grid;
    public Text EmptyList;
    public LoopVerticalScrollRect LoopScrollRect_Live;
    public GameObject CreateDialog;
    public InputField CreateTitle;
    public Text InputText;
    public Text RuleText;
    public Button CancelCreate;
    public Button ClickCreate;
    public Text CancelText;
    public Text ClickCreateText;
    public Text DialogTitle;
    [Header("直播區")]
    public GameObject LiveRoomSelf;
    public RawImage CameraImg;
    public GameObject YoutubeObj;
    public RawImage Video;
    public MediaPlayerCtrl MediaPlayerCtrl;
    public Button FullScreenBtn;
    public Button EndScreenBtn;
    public GameObject Tools;
    public Button FBShare;
    public Button TrackBtn;
    public Button GiftBtn;
    public Button ChatBtn;
    public ToggleSwitch[] m_Button = new ToggleSwitch[2];
    public Button StartLiveBtn;
    public Button VoteBtn;
    public GameObject VoteObj;
    public Button[] m_LiveListBtn = new Button[2];
    public Text[] m_BtnText = new Text[2];
    public Text VoteTitle;
    public Text VoteContend;
    public Button CancelVote;
    public Button SendVote;
    public Text StartLiveText;
    [Header("公仔區")]
    public GameObject[] ic_Doll_Front = new GameObject[11];
    /// <summary>
    /// Pic is the image tested against the turn points, and it is the only part mirrored and
    /// shifted by its width; Pic2 and Name receive the same per-step moves but never the width
    /// jump.
    /// </summary>
    public Image[] ic_Doll_Pic_Front = new Image[11];
    public Image[] ic_Doll_Pic2_Front = new Image[11];
    public Text[] ic_Doll_Name_Front = new Text[11];
    public GameObject[] ic_Doll_Back = new GameObject[38];
    public Image[] ic_Doll_Pic_Back = new Image[38];
    public Image[] ic_Doll_Pic2_Back = new Image[38];
    public Text[] ic_Doll_Name_Back = new Text[38];
    public Material mat;
    public YoutubeVideo YoutubeVideo;
    /// <summary>
    /// Awake overwrites any entries set in the inspector with fresh DollStage objects, so all
    /// per-doll state comes from Awake and not from the scene.
    /// </summary>
    public DollStage[] ic_DollStage_Front = new DollStage[11];
    public DollStage[] ic_DollStage_Back = new DollStage[38];
    public PrefabSlot[] ic_Doll_Effect_Front = new PrefabSlot[11];
    public PrefabSlot[] ic_Doll_Effect_Back = new PrefabSlot[38];
    [Header("Tweener")]
    public MyCustomTweener FullScreenTweener;
    public MyCustomTweener EndScreenTweener;
    [Header("聊天室")]
    public GameObject ChatObj;
    public Button OpenChatBtn;
    public Button CloaeChatBtn;
    public Button OpenEmojiBtn;
    public Button SendMsgBtn;
    public InputField ChatInput;
    public Text InputChat;
    public LoopVerticalScrollRect ChatScrollRect;
    public GameObject MsgObj;
    public GameObject EmojiObj;
    [Header("資料框")]
    public GameObject FrameObj;
    public RawImage FramePic;
    public Text FrameTitle;
    public GameObject FrameApplied;
    public Text FrameName;
    public Text FrameCity;
    public Button FrameShieldBtn;
    public Text FrameShieldText;
    public Button FrameTrackBtn;
    public Text FrameTrackText;
    public Button FrameBGBtn;
    public Button[] Emoji = new Button[10];
    [Header("屏蔽介面")]
    public GameObject ShieldUI;
    public Text ShieldRule;
    public Text ShieldNoText;
    public GameObject ShieldGrid;
    public LoopVerticalScrollRect ShieldScrollRect;
    [Header("收禮")]
    public GameObject GiftObj;
    public Image GiftPic;
    #endregion

    //背景圖燈光Object與消失时间
    private Dictionary<System.DateTime, GameObject> Light = new Dictionary<System.DateTime, GameObject>();
    //等待的背景圖燈光
    private List<byte> WaitLight = new List<byte>();

    //Awake
    private void Awake()
    {
        // Eleven front and 38 back entries; every inspector array must hold at least these many
        // elements.
        for (int i = 0; i < 11; i++)
        {
            // The three local positions are recorded before any FixedUpdate runs. They serve as
            // the fixed anchors that the turn points are measured from and that each part is
            // snapped back to when the mode changes.
            ic_DollStage_Front[i] = new DollStage();
            ic_DollStage_Front[i].InitPos = ic_Doll_Pic_Front[i].transform.localPosition;
            ic_DollStage_Front[i].InitPos2 = ic_Doll_Pic2_Front[i].transform.localPosition;
            ic_DollStage_Front[i].InitPos3 = ic_Doll_Name_Front[i].transform.localPosition;
            // Each doll starts with its own random count of 4 to 14, so the dolls fall out of step
            // with each other.
            ic_DollStage_Front[i].count = Random.Range(4, 15);
        }
        for (int i = 0; i < 38; i++)
        {
            ic_DollStage_Back[i] = new DollStage();
            ic_DollStage_Back[i].InitPos = ic_Doll_Pic_Back[i].transform.localPosition;
            ic_DollStage_Back[i].InitPos2 = ic_Doll_Pic2_Back[i].transform.localPosition;
            ic_DollStage_Back[i].InitPos3 = ic_Doll_Name_Back[i].transform.localPosition;
            ic_DollStage_Back[i].count = Random.Range(4, 15);
        }
    }
    //Start
    private void Start()
    {
        // These three objects are hidden once at startup, and no method in this class sets them
        // active again.
        Grid.SetActive(false);
        MsgObj.SetActive(false);
        ShieldGrid.SetActive(false);
    }
    //FixedUpdate
    private void FixedUpdate()
    {
        //公仔移動
        for (int i = 0; i < 11; i++)
        {
            // Stage 0 swings sideways and Stage 1 bobs vertically; each doll flips between them
            // after its count of turns runs out.
            switch (ic_DollStage_Front[i].Stage)
            {
                // Each counted cycle covers 40 units each way, whatever preferredWidth is. The
                // left leg runs from InitPos.x + 20 to InitPos.x - 20. The right leg runs from
                // InitPos.x - 20 - w to InitPos.x + 20 - w, followed by the jump back by w. At 0.5
                // per step that is 160 physics steps per count, so counts of 4 to 14 last 640 to
                // 2240 steps, or 12.8 to 44.8 seconds with a 0.02 s fixed step.
                case 0: //左右移動
                    // In Stage 0, toRight true means moving right; Pic2 and Name follow Pic by the
                    // same 0.5 per physics step.
                    if (ic_DollStage_Front[i].toRight)   //右移
                    {
                        // The right turn point sits at InitPos.x - preferredWidth + 20, because
                        // after a left turn Pic has been shifted left by preferredWidth.
                        if (ic_Doll_Pic_Front[i].transform.localPosition.x >= ic_DollStage_Front[i].InitPos.x - ic_Doll_Pic_Front[i].preferredWidth + 20)
                        {
                            // Mirroring the scale and shifting by preferredWidth go together. Only
                            // Pic is shifted here, so Pic2 and Name keep their own path.
                            ic_Doll_Pic_Front[i].transform.localScale = new Vector3(1f, 1f, 1f);
                            ic_Doll_Pic_Front[i].transform.localPosition = new Vector2(ic_Doll_Pic_Front[i].transform.localPosition.x + ic_Doll_Pic_Front[i].preferredWidth, ic_DollStage_Front[i].InitPos.y);
                            ic_DollStage_Front[i].toRight = false;
                            //次數--控制 // Doll Stage 是左右 還是 上下 擺動
                            ic_DollStage_Front[i].count--;
                            // Snapping all three parts back to their initial positions stops the
                            // drift of the two modes from building up across switches.
                            if (ic_DollStage_Front[i].count <= 0)
                            {
                                // By this point toRight has just been set false and the scale
                                // reset to 1, so Stage 1 always begins moving up with the image
                                // unmirrored.
                                ic_DollStage_Front[i].Stage = 1;
                                // Random.Range with ints excludes the upper bound, so this gives 4
                                // to 14 cycles.
                                ic_DollStage_Front[i].count = Random.Range(4, 15);
                                ic_Doll_Pic_Front[i].transform.localPosition = new Vector2(ic_DollStage_Front[i].InitPos.x, ic_DollStage_Front[i].InitPos.y);
                                ic_Doll_Pic2_Front[i].transform.localPosition = new Vector2(ic_DollStage_Front[i].InitPos2.x, ic_DollStage_Front[i].InitPos2.y);
                                ic_Doll_Name_Front[i].transform.localPosition = new Vector2(ic_DollStage_Front[i].InitPos3.x, ic_DollStage_Front[i].InitPos3.y);
                            }
                        }
                        else
                        {
                            // Y is rewritten from the anchors on every step, so no vertical offset
                            // carries into the sideways mode.
                            ic_Doll_Pic_Front[i].transform.localPosition = new Vector2(ic_Doll_Pic_Front[i].transform.localPosition.x + 0.5f, ic_DollStage_Front[i].InitPos.y);
                            ic_Doll_Pic2_Front[i].transform.localPosition = new Vector2(ic_Doll_Pic2_Front[i].transform.localPosition.x + 0.5f, ic_DollStage_Front[i].InitPos2.y);
                            ic_Doll_Name_Front[i].transform.localPosition = new Vector2(ic_Doll_Name_Front[i].transform.localPosition.x + 0.5f, ic_DollStage_Front[i].InitPos3.y);
                        }
                    }
                    else //左移
                    {
                        // The left turn point is 20 units left of InitPos.x.
                        if (ic_Doll_Pic_Front[i].transform.localPosition.x <= ic_DollStage_Front[i].InitPos.x - 20)
                        {
                            // The width subtracted here is added back at the right turn, so the
                            // two jumps cancel. If preferredWidth changed between the two turns,
                            // Pic would be left offset by the difference.
                            ic_Doll_Pic_Front[i].transform.localScale = new Vector3(-1f, 1f, 1f);
                            ic_Doll_Pic_Front[i].transform.localPosition = new Vector2(ic_Doll_Pic_Front[i].transform.localPosition.x - ic_Doll_Pic_Front[i].preferredWidth, ic_DollStage_Front[i].InitPos.y);
                            // The count is not touched on the left turn; it drops only at the
                            // right turn, so one count means one full left-and-right cycle.
                            ic_DollStage_Front[i].toRight = true;
                        }
                        else
                        {
                            ic_Doll_Pic_Front[i].transform.localPosition = new Vector2(ic_Doll_Pic_Front[i].transform.localPosition.x - 0.5f, ic_DollStage_Front[i].InitPos.y);
                            ic_Doll_Pic2_Front[i].transform.localPosition = new Vector2(ic_Doll_Pic2_Front[i].transform.localPosition.x - 0.5f, ic_DollStage_Front[i].InitPos2.y);
                            ic_Doll_Name_Front[i].transform.localPosition = new Vector2(ic_Doll_Name_Front[i].transform.localPosition.x - 0.5f, ic_DollStage_Front[i].InitPos3.y);
                        }
                    }
                    break;
                // Worked example: starting from InitPos.y and going up, 13 steps of 0.8 reach
                // +10.4 and trigger the turn, then 26 steps down reach -10.4, where the count
                // drops. After that each leg takes 26 steps, so 4 counts last about 195 steps and
                // 14 counts about 715.
                case 1: //上下移動
                    // In Stage 1, toRight is reused to mean moving down. The doll bobs within
                    // about ±10 of InitPos.y at 0.8 per step.
                    if (ic_DollStage_Front[i].toRight)   //下移
                    {
                        if (ic_Doll_Pic_Front[i].transform.localPosition.y <= ic_DollStage_Front[i].InitPos.y - 10)
                        {
                            ic_DollStage_Front[i].toRight = false;
                            //次數--控制
                            ic_DollStage_Front[i].count--;
                            if (ic_DollStage_Front[i].count <= 0)
                            {
                                // toRight was just set false here as well, so the sideways mode
                                // restarts by moving left from the anchor. That first leg is only
                                // 20 units, or 40 steps, before the first flip.
                                ic_DollStage_Front[i].Stage = 0;
                                ic_DollStage_Front[i].count = Random.Range(4, 15);
                                ic_Doll_Pic_Front[i].transform.localPosition = new Vector2(ic_DollStage_Front[i].InitPos.x, ic_DollStage_Front[i].InitPos.y);
                                ic_Doll_Pic2_Front[i].transform.localPosition = new Vector2(ic_DollStage_Front[i].InitPos2.x, ic_DollStage_Front[i].InitPos2.y);
                                ic_Doll_Name_Front[i].transform.localPosition = new Vector2(ic_DollStage_Front[i].InitPos3.x, ic_DollStage_Front[i].InitPos3.y);
                            }
                        }
                        else
                        {
                            // X is pinned to the anchors on every step, so no sideways offset
                            // carries into the bobbing mode.
                            ic_Doll_Pic_Front[i].transform.localPosition = new Vector2(ic_DollStage_Front[i].InitPos.x, ic_Doll_Pic_Front[i].transform.localPosition.y - 0.8f);
                            ic_Doll_Pic2_Front[i].transform.localPosition = new Vector2(ic_DollStage_Front[i].InitPos2.x, ic_Doll_Pic2_Front[i].transform.localPosition.y - 0.8f);
                            ic_Doll_Name_Front[i].transform.localPosition = new Vector2(ic_DollStage_Front[i].InitPos3.x, ic_Doll_Name_Front[i].transform.localPosition.y - 0.8f);
                        }
                    }
                    else //上移
                    {
                        // The turn at the top leaves count alone; counts drop only at the bottom
                        // turn, so one count is one full up-and-down cycle.
                        if (ic_Doll_Pic_Front[i].transform.localPosition.y >= ic_DollStage_Front[i].InitPos.y + 10)
                        {
                            ic_DollStage_Front[i].toRight = true;
                        }
                        else
                        {
                            ic_Doll_Pic_Front[i].transform.localPosition = new Vector2(ic_DollStage_Front[i].InitPos.x, ic_Doll_Pic_Front[i].transform.localPosition.y + 0.8f);
                            ic_Doll_Pic2_Front[i].transform.localPosition = new Vector2(ic_DollStage_Front[i].InitPos2.x, ic_Doll_Pic2_Front[i].transform.localPosition.y + 0.8f);
                            ic_Doll_Name_Front[i].transform.localPosition = new Vector2(ic_DollStage_Front[i].InitPos3.x, ic_Doll_Name_Front[i].transform.localPosition.y + 0.8f);
                        }
                    }
                    break;
            }
        }
        for (int i = 0; i < 38; i++)
        {
            // The back row repeats the front row logic for its 38 dolls.
            switch (ic_DollStage_Back[i].Stage)
            {
                case 0: //左右移動
                    if (ic_DollStage_Back[i].toRight)   //右移
                    {
                        // The thresholds and step sizes match the front row, so the back dolls
                        // follow the same 160-step sideways cycle and 52-step vertical cycle.
                        if (ic_Doll_Pic_Back[i].transform.localPosition.x >= ic_DollStage_Back[i].InitPos.x - ic_Doll_Pic_Back[i].preferredWidth + 20)
                        {
                            ic_Doll_Pic_Back[i].transform.localScale = new Vector3(1f, 1f, 1f);
                            ic_Doll_Pic_Back[i].transform.localPosition = new Vector2(ic_Doll_Pic_Back[i].transform.localPosition.x + ic_Doll_Pic_Back[i].preferredWidth, ic_DollStage_Back[i].InitPos.y);
                            ic_DollStage_Back[i].toRight = false;
                            //次數--控制
                            ic_DollStage_Back[i].count--;
                            if (ic_DollStage_Back[i].count <= 0)
                            {
                                ic_DollStage_Back[i].Stage = 1;
                                ic_DollStage_Back[i].count = Random.Range(4, 15);
                                ic_Doll_Pic_Back[i].transform.localPosition = new Vector2(ic_DollStage_Back[i].InitPos.x, ic_DollStage_Back[i].InitPos.y);
                                ic_Doll_Pic2_Back[i].transform.localPosition = new Vector2(ic_DollStage_Back[i].InitPos2.x, ic_DollStage_Back[i].InitPos2.y);
                                ic_Doll_Name_Back[i].transform.localPosition = new Vector2(ic_DollStage_Back[i].InitPos3.x, ic_DollStage_Back[i].InitPos3.y);
                            }
                        }
                        else
                        {
                            ic_Doll_Pic_Back[i].transform.localPosition = new Vector2(ic_Doll_Pic_Back[i].transform.localPosition.x + 0.5f, ic_DollStage_Back[i].InitPos.y);
                            ic_Doll_Pic2_Back[i].transform.localPosition = new Vector2(ic_Doll_Pic2_Back[i].transform.localPosition.x + 0.5f, ic_DollStage_Back[i].InitPos2.y);
                            ic_Doll_Name_Back[i].transform.localPosition = new Vector2(ic_Doll_Name_Back[i].transform.localPosition.x + 0.5f, ic_DollStage_Back[i].InitPos3.y);
                        }
                    }
                    else //左移
                    {
                        if (ic_Doll_Pic_Back[i].transform.localPosition.x <= ic_DollStage_Back[i].InitPos.x - 20)
                        {
                            ic_Doll_Pic_Back[i].transform.localScale = new Vector3(-1f, 1f, 1f);
                            ic_Doll_Pic_Back[i].transform.localPosition = new Vector2(ic_Doll_Pic_Back[i].transform.localPosition.x - ic_Doll_Pic_Back[i].preferredWidth, ic_DollStage_Back[i].InitPos.y);
                            ic_DollStage_Back[i].toRight = true;
                        }
                        else
                        {
                            ic_Doll_Pic_Back[i].transform.localPosition = new Vector2(ic_Doll_Pic_Back[i].transform.localPosition.x - 0.5f, ic_DollStage_Back[i].InitPos.y);
                            ic_Doll_Pic2_Back[i].transform.localPosition = new Vector2(ic_Doll_Pic2_Back[i].transform.localPosition.x - 0.5f, ic_DollStage_Back[i].InitPos2.y);
                            ic_Doll_Name_Back[i].transform.localPosition = new Vector2(ic_Doll_Name_Back[i].transform.localPosition.x - 0.5f, ic_DollStage_Back[i].InitPos3.y);
                        }
                    }
                    break;
                case 1: //上下移動
                    if (ic_DollStage_Back[i].toRight)   //下移
                    {
                        if (ic_Doll_Pic_Back[i].transform.localPosition.y <= ic_DollStage_Back[i].InitPos.y - 10)
                        {
                            ic_DollStage_Back[i].toRight = false;
                            //次數--控制
                            ic_DollStage_Back[i].count--;
                            if (ic_DollStage_Back[i].count <= 0)
                            {
                                ic_DollStage_Back[i].Stage = 0;
                                ic_DollStage_Back[i].count = Random.Range(4, 15);
                                ic_Doll_Pic_Back[i].transform.localPosition = new Vector2(ic_DollStage_Back[i].InitPos.x, ic_DollStage_Back[i].InitPos.y);
                                ic_Doll_Pic2_Back[i].transform.localPosition = new Vector2(ic_DollStage_Back[i].InitPos2.x, ic_DollStage_Back[i].InitPos2.y);
                                ic_Doll_Name_Back[i].transform.localPosition = new Vector2(ic_DollStage_Back[i].InitPos3.x, ic_DollStage_Back[i].InitPos3.y);
                            }
                        }
                        else
                        {
                            ic_Doll_Pic_Back[i].transform.localPosition = new Vector2(ic_DollStage_Back[i].InitPos.x, ic_Doll_Pic_Back[i].transform.localPosition.y - 0.8f);
                            ic_Doll_Pic2_Back[i].transform.localPosition = new Vector2(ic_DollStage_Back[i].InitPos2.x, ic_Doll_Pic2_Back[i].transform.localPosition.y - 0.8f);
                            ic_Doll_Name_Back[i].transform.localPosition = new Vector2(ic_DollStage_Back[i].InitPos3.x, ic_Doll_Name_Back[i].transform.localPosition.y - 0.8f);
                        }
                    }
                    else //上移
                    {
                        if (ic_Doll_Pic_Back[i].transform.localPosition.y >= ic_DollStage_Back[i].InitPos.y + 10)
                        {
                            ic_DollStage_Back[i].toRight = true;
                        }
                        else
                        {
                            ic_Doll_Pic_Back[i].transform.localPosition = new Vector2(ic_DollStage_Back[i].InitPos.x, ic_Doll_Pic_Back[i].transform.localPosition.y + 0.8f);
                            ic_Doll_Pic2_Back[i].transform.localPosition = new Vector2(ic_DollStage_Back[i].InitPos2.x, ic_Doll_Pic2_Back[i].transform.localPosition.y + 0.8f);
                            ic_Doll_Name_Back[i].transform.localPosition = new Vector2(ic_DollStage_Back[i].InitPos3.x, ic_Doll_Name_Back[i].transform.localPosition.y + 0.8f);
                        }
                    }
                    break;
            }
        }
    }
    //Update
    private void Update()
    {
        //背景燈檢查
        if (Light.Count != 0)
        {
            //有收禮背景圖燈光
            if (GiftManager.Instance.HasShow == true)
                CheckGiftLight();
            //檢查背景圖燈光消失时间
            foreach (System.DateTime dt in Light.Keys)
            {
                // Only one expired light is removed per frame. The loop breaks right after Remove,
                // since changing the dictionary during a foreach would throw.
                if (System.DateTime.Now >= dt)
                {
                    // Dictionary enumeration order is not sorted by key, so the entry removed is
                    // the first expired one the loop finds, which is not guaranteed to be the
                    // oldest.
                    Destroy(Light[dt]);
                    Light.Remove(dt);
                    break;
                }
            }
        }
        else
        {
            //檢查等待名單
            if (WaitLight.Count != 0)
                ReCheckWaitList();
        }
    }
    //關閉介面時初始化
    public void OnHide()
    {
        // This destroys every light on screen. Queued IDs in WaitLight are kept.
        foreach (GameObject _gameObject in Light.Values)
        {
            // Destroy takes effect at the end of the frame. Clearing the dictionary straight after
            // stops Update from reaching objects that are already destroyed. With Light now empty,
            // the next Update resends any IDs still in WaitLight.
            Destroy(_gameObject);
        }
        Light.Clear();
    }

    //重新尋檢背景圖燈光等待名單
    private void ReCheckWaitList()
    {
        if (WaitLight.Count == 0)
            return;
        // Each queued ID is handed back to GiftManager, then shown through the normal
        // CheckGiftLight path.
        for (int i = 0; i < WaitLight.Count; i++)
        {
            // IDs are handed back to GiftManager in the order they were queued.
            GiftManager.Instance.SetGiftList(WaitLight[i]);
        }
        // The list is cleared before CheckGiftLight runs because showing lights can queue strong
        // IDs again. For example, a small light shown first in the batch makes a later strong one
        // wait. Clearing afterwards would drop those new entries.
        WaitLight.Clear();
        CheckGiftLight();
    }
    //檢查有無背景圖燈光
    public void CheckGiftLight()
    {
        // With no lights on screen, Update reaches this method only through ReCheckWaitList, so
        // the first light of a burst depends on this public method being called from outside
        // Update.
        List<byte> GiftIDs;
        // Nothing is shown when GiftManager reports no pending lights.
        if (!GiftManager.Instance.TryShowGetGiftLight(out GiftIDs))
            return;
        // IDs are shown in the order GiftManager returns them. Small lights added earlier in the
        // loop make Light non-empty, so strong IDs later in the same batch go to WaitLight instead
        // of showing.
        for (int i = 0; i < GiftIDs.Count; i++)
        {
            ShowGetGiftLight(GiftIDs[i]);
        }
        GiftIDs.Clear();
        GiftIDs = null;
    }
    //顯示背景圖燈光
    private void ShowGetGiftLight(byte GiftID)
    {
        // SendLight chooses the path, the child to switch on, and for strong lights the sound.
        R_Gift _data = TableData.GetData<R_Gift>(GiftID);
        // Levels 1 to 3 float and can overlap. Higher levels are exclusive and play a sound.
        if (_data.SendLight <= 3)   //等級3以下
        {
            // GiftObj is only a template, and its own picture is hidden.
            GiftPic.enabled = false;
            GiftPic.LoadSprite(_data.IconName);
            // Instantiate copies the template as it stands, so the disabled state just set on
            // GiftPic carries over to the copy.
            GameObject _Gift = Instantiate(GiftObj);
            _Gift.name = GiftID.ToString();
            // SetParent keeps the world transform by default, which can change the local values,
            // so the position and scale are written after parenting.
            _Gift.transform.SetParent(GiftObj.transform.parent);
            // Range(-50, 50) gives -50..49. Pushing it away from the centre by 380 gives x in
            // -430..-381 or 380..429, with 0 landing on 380.
            int XPos = UnityEngine.Random.Range(-50, 50);
            XPos = XPos < 0 ? XPos - 380 : XPos + 380;
            // Y is 50..99, since the int upper bound is excluded.
            _Gift.transform.localPosition = Vector3.right * XPos + Vector3.up * UnityEngine.Random.Range(50, 100);
            // The template's local scale is copied back because the root-level clone's scale was
            // adjusted when it was parented.
            _Gift.transform.localScale = GiftObj.transform.localScale;
            // Child index is SendLight - 1, so SendLight must be at least 1 and the template needs
            // a child for each level.
            _Gift.transform.GetChild(_data.SendLight - 1).gameObject.SetActive(true);
            Image obj = _Gift.transform.GetChild(_data.SendLight - 1).GetComponent<Image>();
            if(obj != null)
            {
                // The active child's Image also gets the icon. A child with no Image is still
                // shown, just without the icon.
                obj.LoadSprite(_data.IconName);
            }
            _Gift.SetActive(true);
            uTweenPosition _pos = _Gift.AddComponent<uTweenPosition>();
            _pos.duration = 3;
            _pos.from = _Gift.transform.localPosition;
            // The end point is built without adding from, so it always lands in x -50..49 and y
            // -149..0 under the parent, whichever side the light started on.
            _pos.to = Vector3.down * UnityEngine.Random.Range(0, 150) + Vector3.right * UnityEngine.Random.Range(-50, 50);
            _pos.method = EaseType.easeInOutExpo;
            // The 3-second lifetime matches the tween duration, so the light is removed once its
            // move ends.
            GiftManager.AddLight(Light, _Gift);
        }
        else
        {
            // A strong light waits while any light is showing. Its ID is queued once, and skipped
            // if a light with the same name is already on screen.
            if (Light.Count != 0)
            {
                // The Contains check keeps each strong ID in the queue at most once.
                if (!WaitLight.Contains(GiftID))
                {
                    bool HasLightOrWatied = false;
                    foreach (GameObject Go in Light.Values)
                        if (Go.name == GiftID.ToString())
                            HasLightOrWatied = true;
                    // For example, while gift 7's strong light is on screen, a second gift 7 is
                    // neither queued nor shown. A different strong ID is queued and shown once
                    // Light is empty.
                    if (!HasLightOrWatied)
                        WaitLight.Add(GiftID);
                }
                // The queued ID is shown later by ReCheckWaitList, which Update runs only after
                // every light has expired.
                return;
            }
            GiftPic.enabled = false;
            GameObject _Gift = Instantiate(GiftObj);
            _Gift.name = GiftID.ToString();
            _Gift.transform.SetParent(GiftObj.transform.parent);
            // Strong lights always appear at the fixed point (320, -600) at unit scale, with no
            // tween.
            _Gift.transform.localPosition = Vector3.right * 320 + Vector3.down * 600;
            _Gift.transform.localScale = Vector3.one;
            // Unlike the small path, no icon is loaded onto the child here, so the strong light's
            // child keeps the look it has in the template.
            _Gift.transform.GetChild(_data.SendLight - 1).gameObject.SetActive(true);
            _Gift.SetActive(true);
            // Strong lights stay 3.5 seconds, half a second longer than the small ones.
            Light.Add(System.DateTime.Now.AddSeconds(3.5f), _Gift);
            // GiftSendSound is indexed by SendLight itself, not SendLight - 1, so it needs an
            // entry at each level in use.
            AudioClipManager.Instance.PlaySound(GlobalConst.GiftSendSound[_data.SendLight]);
        }
    }
}
