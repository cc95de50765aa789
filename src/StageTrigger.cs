


/// <summary>
/// Controls entry into a card-game stage through the shared lock on CardGameCanGetIn. ChooseStage
/// acts only when the lock is NOT_ENTER. It moves the lock to CHOOSE_STAGE and records the stage.
/// Once the day sign count reaches 2, it shows a diamond-cost dialog: 604 if the 603 prompt was
/// already shown today, as tracked by a PlayerPrefs timestamp; otherwise it shows 603. Below that
/// count, the player goes straight in. Confirming checks the diamond balance and offers the shop
/// through 602 when it is short. Entry sends the challenge request and sets the lock to ENTER_GAME.
/// The return and shop paths reset the lock.
/// </summary>
public class StageTrigger
{
    #region

    public UI_PlayGround _playGround;


    const ushort MsgID602 = 602;
    const ushort MsgID603 = 603;
    const ushort MsgID604 = 604;
    const string RegKey = "CardGameUseDimConfirm";

    #endregion


    #region

    private static StageTrigger _instance;

    public static StageTrigger Instance
    {
        get { return _instance ?? (_instance = new StageTrigger()); }
    }

    #endregion



    #region
    public void ChooseStage(int UserStageChoose)
    {
        if (CardGameCanGetIn.Instance.playCardGameLock == CardGameCanGetIn.GAME_LOCK_NOT_ENTER)
        {
            CardGameCanGetIn.Instance.playCardGameLock = CardGameCanGetIn.GAME_LOCK_CHOOSE_STAGE;
            CardGameCanGetIn.Instance.cardGameIdWantToPlay = UserStageChoose;
            int signId = TableData.GetData<R_CardGame>(1).DaySignID;
            int SignCount = PlayerControl.CurrentControl.PlayerData.StaticSignCount.GetCount(signId);
            if (SignCount >= 2)
            {
                var stringParameters = new object[] { CardGameCanGetIn.Instance.cardGameIdWantCostDimand };
                if (CheckConfirmUseDimand())
                {
                    MessageDialog.ShowContent(MsgID604, stringParameters, ClickReturnButton, UseDimToPlay);
                }
                else
                {
                    MessageDialog.ShowContent(MsgID603, stringParameters , ClickReturnButton, UseDimToPlay);
                    UnityEngine.PlayerPrefs.SetString(RegKey, System.DateTime.Now.ToString());
                }
            }
            else
            {
                FreeToPlay();
            }
        }
    }

    private bool CheckConfirmUseDimand()
    {
        if (UnityEngine.PlayerPrefs.HasKey(RegKey))
        {
            System.DateTime LastShowDialogTime;
            try
            {
                LastShowDialogTime = System.DateTime.Parse(UnityEngine.PlayerPrefs.GetString(RegKey));
            }
            catch (System.FormatException )
            {
                UnityEngine.Debug.Log("The regkey CardGameUseDimConfirm has broken");
                UnityEngine.PlayerPrefs.SetString(RegKey, System.DateTime.Now.ToString());
                return false;
            }
            return LastShowDialogTime.Date == System.DateTime.Now.Date;
      
        }
        else
        {
            return false;
        }
    }
    private void UseDimToPlay()
    {
        if (PlayerControl.CurrentControl.PlayerData.Diamond < CardGameCanGetIn.Instance.cardGameIdWantCostDimand)
        {
            MessageDialog.Show(MsgID602, ClickReturnButton, GoShop);
        }
        else
        {
            CheckCanEnterOrNot();
        }
    }   
    private void FreeToPlay()
    {
        CheckCanEnterOrNot();
    }


    private void GoShop()
    {
        if (UIStation.Exist<CardGameUI>())
        {
            UIStation.Class<CardGameUI>().ShowShopDiamond();
        }
        else
        {
            UIStation.Class<PlayGroundUI>().ShowShopDiamond();
        }
        ReSetPlayCardGameLock();
    }
    private void ClickReturnButton()
    {
        ReturnToStage();
        ReSetPlayCardGameLock();
    }
    private void ReturnToStage()
    {
        if (UIStation.Exist<CardGameUI>())
        {
            UIStation.Class<CardGameUI>().Hide();
        }
    }
    static void ReSetPlayCardGameLock()
    {
        CardGameCanGetIn.Instance.playCardGameLock = CardGameCanGetIn.GAME_LOCK_NOT_ENTER;

    }
    public void CheckCanEnterOrNot()
    {
        if (CardGameCanGetIn.Instance.playCardGameLock == CardGameCanGetIn.GAME_LOCK_CHOOSE_STAGE)
        {
            CardGameCanGetIn.Instance.playCardGameLock = CardGameCanGetIn.GAME_LOCK_ENTER_GAME;
            var gameID = (byte)CardGameCanGetIn.Instance.cardGameIdWantToPlay;

            PlayerControl.CurrentControl.Send_ChallengeCardGame(gameID);
        }
    }

    public void PlayAgain()
    {
        if(CardGameCanGetIn.Instance.cardGameIdWantToPlay ==0)
        {
            UnityEngine.Debug.LogError("重新開始關卡卻ID為0");
            CardGameCanGetIn.Instance.cardGameIdWantToPlay = 1;
        }
        ChooseStage(CardGameCanGetIn.Instance.cardGameIdWantToPlay);
    }


    #endregion
}
