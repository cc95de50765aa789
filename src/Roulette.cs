/*
 * Runs a six-slot reward wheel. Awake fills the slots from ShopTicketManager's roulette data, a
 * click sends a spin request, and the RouletteReward client message starts a rotation tween that
 * lands on ShopTicketManager.Instance.rewardIndex. OnPlay and WaitReply block repeated clicks
 * across the request, the spin and the result. When the tween finishes, PlayFinish shows the prize
 * panel and rebinds RouletteObj, so the next click closes it or, for an Extra prize on an unlinked
 * account, opens phone login.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class Roulette : MonoBehaviour,  IGameListener
{
    /// <summary>
    /// Values match the byte Kind field of R_RouletteData; Fail slots are drawn with the special
    /// image and no name.
    /// </summary>
    private enum RewardKinds :byte
    {
        Gold = 1,
        Diamond = 2,
        Special = 3,
        Fail = 4,
        Extra = 5,

    }

    [Header("轉盤")]
    public Button RouletteObj;
    public Button StartBtn;
    public GameObject TrunObj;
    public GameObject GoObj;
    public GameObject AwayObj;
    public GameObject RouletteLevel;
    public GameObject MaskLevel;
    public GameObject RewardLevel;
    public GameObject CellObj1;
    public GameObject CellObj2;
    public GameObject CellObj3;
    public GameObject CellObj4;
    public GameObject CellObj5;
    public GameObject CellObj6;
    [Header("獎品")]
    public Image RewardPic1;
    public Image RewardPic2;
    public Image RewardPic3;
    public Image RewardPic4;
    public Image RewardPic5;
    public Image RewardPic6;
    public Image RewardSp1;
    public Image RewardSp2;
    public Image RewardSp3;
    public Image RewardSp4;
    public Image RewardSp5;
    public Image RewardSp6;
    public Text RewardLbl1;
    public Text RewardLbl2;
    public Text RewardLbl3;
    public Text RewardLbl4;
    public Text RewardLbl5;
    public Text RewardLbl6;
    public GameObject HideObj1;
    public GameObject HideObj2;
    public GameObject ShowReward;
    public Image GetRewardPic;
    public Text GetRewardName;
    public Text GetRewardMsg;
    public Text GetRewardAct;

    /// <summary>
    /// Set when a spin starts and not cleared anywhere in this class, so after one spin
    /// StartOnClick and startRoul return early for the rest of the component's life.
    /// </summary>
    private bool OnPlay = false;
    /// <summary>
    /// Set by StartOnClick and cleared only in OnEnable, blocking further requests while a reply is
    /// pending.
    /// </summary>
    private bool WaitReply = false;
    private uTools.uTweenRotation RotObj;
    private const int RewardAngle = 60;
    private const int TurnRound = 10;
    /// <summary>
    /// Angle, as measured by Quaternion.Angle, at which the last tick sound played; FixedUpdate
    /// compares the current angle against it.
    /// </summary>
    float RotateAngle = 0;

    GameObject[] Cells = new GameObject[6];
    Image[] Pics = new Image[6];
    Image[] PicSp = new Image[6];
    Text[] Names = new Text[6];

    /// <summary>
    /// Indexed 0 to 5 alongside Cells, so the reward data must hold at least six entries;
    /// rewardIndex is 1-based into it.
    /// </summary>
    private R_RouletteData[] data;

    private const ushort STRING_266 = 266;
    private const ushort STRING_267 = 267;
    private const ushort STRING_268 = 268;
    private const ushort STRING_269 = 269;
    private const ushort STRING_270 = 270;
    private const ushort STRING_271 = 271;

    void OnDisable()
    {
        CommonObject<ClientListener>.Object.RemoveListener(this, ClientObserver.RouletteReward);
    }
    /// <summary>
    /// Re-enabling resets WaitReply and makes a click anywhere on RouletteObj start a spin again,
    /// replacing the close or phone-login binding that PlayFinish set.
    /// </summary>
    void OnEnable()
    {
        CommonObject<ClientListener>.Object.AddListener(this, ClientObserver.RouletteReward);
        WaitReply = false;
        RouletteObj.onClick.RemoveAllListeners();
        RouletteObj.onClick.AddListener(StartOnClick);
    }
    void Awake()
    {
        StartBtn.onClick.RemoveAllListeners();
        StartBtn.onClick.AddListener(StartOnClick);

        data = ShopTicketManager.Instance.GetRouletteReward();
        Cells[0] = CellObj1;
        Cells[1] = CellObj2;
        Cells[2] = CellObj3;
        Cells[3] = CellObj4;
        Cells[4] = CellObj5;
        Cells[5] = CellObj6;
        Pics[0] = RewardPic1;
        Pics[1] = RewardPic2;
        Pics[2] = RewardPic3;
        Pics[3] = RewardPic4;
        Pics[4] = RewardPic5;
        Pics[5] = RewardPic6;

        PicSp[0] = RewardSp1;
        PicSp[1] = RewardSp2;
        PicSp[2] = RewardSp3;
        PicSp[3] = RewardSp4;
        PicSp[4] = RewardSp5;
        PicSp[5] = RewardSp6;

        Names[0] = RewardLbl1;
        Names[1] = RewardLbl2;
        Names[2] = RewardLbl3;
        Names[3] = RewardLbl4;
        Names[4] = RewardLbl5;
        Names[5] = RewardLbl6;
        // Slots begin under RewardLevel; startRoul moves them all to RouletteLevel for the spin,
        // and PlayFinish moves only the winning one back.
        for (int n = 0; n < Cells.Length; n++)
        {
            Cells[n].transform.SetParent(RewardLevel.transform);
            if (data[n].Kind == (byte)RewardKinds.Fail)
            {
                Pics[n].gameObject.SetActive(false);
                Names[n].text = string.Empty;
                PicSp[n].gameObject.SetActive(true);
                PicSp[n].LoadSprite(data[n].PicName);
            }
            else
            {
                Pics[n].gameObject.SetActive(true);
                Names[n].text = data[n].Name;
                PicSp[n].gameObject.SetActive(false);
                Pics[n].LoadSprite(data[n].PicName);
            }

        }
        ShowReward.SetActive(false);
        RotObj = TrunObj.GetComponent<uTools.uTweenRotation>();
        RotObj.ResetToBeginning();
    }
    void BtnOnClick()
    {
        //Close
        RouletteObj.gameObject.SetActive(false);
    }
    void GoPhoneLogin()
    {
        CommonObject<PhoneLogin>.Object.OpenUI(null);
        RouletteObj.gameObject.SetActive(false);
    }
    void StartOnClick()
    {


        if (OnPlay || WaitReply) return;
        else
        {
            AudioClipManager.Instance.PlaySound((int)eSoundItem.Button3);
        }
        // StartBtn's component is disabled and is not re-enabled in this class; WaitReply keeps
        // RouletteObj clicks out until OnEnable.
        StartBtn.enabled = false;
        WaitReply = true;
        // The wheel does not move here; it waits for the RouletteReward message, which calls
        // startRoul.
        PlayerControl.CurrentControl.Send_Turn_Roulette();

    }

    void startRoul()
    {
        if (OnPlay)
            return;
        for (int n = 0; n < Cells.Length; n++)
        {
            Cells[n].transform.SetParent(RouletteLevel.transform);
        }

        RotObj.ResetToBeginning();
        // Ten full turns of six 60-degree slots plus (rewardIndex - 1) slots, around -z; e.g.
        // rewardIndex 3 gives 3600 + 120 = 3720 degrees. The literals 60 and 10 equal RewardAngle
        // and TurnRound.
        RotObj.to = (Vector3.back) * 60 * Cells.Length * 10 + (Vector3.back) * (ShopTicketManager.Instance.rewardIndex - 1) * 60;
        // Removing before adding keeps a single PlayFinish listener on the tween.
        RotObj.onFinished.RemoveListener(PlayFinish);
        RotObj.onFinished.AddListener(PlayFinish);
        RotObj.Play();
        OnPlay = true;
    }
    void FixedUpdate()
    {
        if (!OnPlay)
            return;
        // Quaternion.Angle returns 0 to 180, so this is the absolute change in distance from the
        // zero rotation, which rises and falls as the wheel turns; e.g. going from a stored 10 to
        // a current 75 gives 65, which reaches RewardAngle and plays a tick.
        float moveangle = RotateAngle > Quaternion.Angle(Quaternion.Euler(Vector3.zero), TrunObj.transform.localRotation) ?
            RotateAngle - Quaternion.Angle(Quaternion.Euler(Vector3.zero), TrunObj.transform.localRotation) :
            Quaternion.Angle(Quaternion.Euler(Vector3.zero), TrunObj.transform.localRotation) - RotateAngle;
        if (moveangle >= RewardAngle)
        {
            RotateAngle = Quaternion.Angle(Quaternion.Euler(Vector3.zero), TrunObj.transform.localRotation);
            AudioClipManager.Instance.PlaySound((int)eSoundItem.RouletteRun);
        }
    }
    void PlayFinish()
    {
        AudioClipManager.Instance.PlaySound((int)eSoundItem.RouletteRun);
        // rewardIndex is 1-based, so slot 1 maps to Cells[0] and data[0].
        Cells[ShopTicketManager.Instance.rewardIndex - 1].transform.SetParent(RewardLevel.transform);
        HideObj1.SetActive(false);
        HideObj2.SetActive(false);
        ShowReward.SetActive(true);
        GetRewardPic.LoadSprite(data[ShopTicketManager.Instance.rewardIndex - 1].PicName);
        GetRewardName.text = data[ShopTicketManager.Instance.rewardIndex - 1].Name;
        switch (data[ShopTicketManager.Instance.rewardIndex - 1].Kind)
        {
            case (byte)RewardKinds.Gold:
                GetRewardMsg.text = R_String.Get(STRING_266);
                GetRewardAct.text = R_String.Get(STRING_270);
                AudioClipManager.Instance.PlaySound((int)eSoundItem.ActGoldGet);
                RouletteObj.onClick.RemoveAllListeners();
                RouletteObj.onClick.AddListener(BtnOnClick);
                break;
            case (byte)RewardKinds.Diamond:
                GetRewardMsg.text = R_String.Get(STRING_266);
                GetRewardAct.text = R_String.Get(STRING_270);
                AudioClipManager.Instance.PlaySound((int)eSoundItem.ActGoldGet);
                RouletteObj.onClick.RemoveAllListeners();
                RouletteObj.onClick.AddListener(BtnOnClick);
                break;
            case (byte)RewardKinds.Special:
                GetRewardMsg.text = R_String.Get(STRING_267);
                GetRewardAct.text = R_String.Get(STRING_270);
                AudioClipManager.Instance.PlaySound((int)eSoundItem.ActGoldGet);
                RouletteObj.onClick.RemoveAllListeners();
                RouletteObj.onClick.AddListener(BtnOnClick);
                break;
            // Fail sets no GetRewardMsg, so that text keeps whatever it held before.
            case (byte)RewardKinds.Fail:
                GetRewardAct.text = R_String.Get(STRING_270);
                AudioClipManager.Instance.PlaySound((int)eSoundItem.RouletteFail);
                RouletteObj.onClick.RemoveAllListeners();
                RouletteObj.onClick.AddListener(BtnOnClick);
                break;
            case (byte)RewardKinds.Extra:
                AudioClipManager.Instance.PlaySound((int)eSoundItem.ActGoldGet);
                // An Extra prize sends an unlinked account to phone login on the next click
                // instead of closing the panel.
                if (!CommonObject<PhoneLogin>.Object.AccountIsTied)
                {
                    GetRewardMsg.text = R_String.Get(STRING_269);
                    GetRewardAct.text = R_String.Get(STRING_271);
                    RouletteObj.onClick.RemoveAllListeners();
                    RouletteObj.onClick.AddListener(GoPhoneLogin);
                }
                else
                {
                    GetRewardMsg.text = R_String.Get(STRING_268);
                    GetRewardAct.text = R_String.Get(STRING_270);
                    RouletteObj.onClick.RemoveAllListeners();
                    RouletteObj.onClick.AddListener(BtnOnClick);
                }
                break;
        }
    }
    void IGameListener.OnMessage(int observer)
    {
        switch (observer)
        {
            // This message is what starts the spin after StartOnClick's request; startRoul ignores
            // it once a spin has played.
            case (int)ClientObserver.RouletteReward:
                startRoul();
                break;
        }

    }
}
