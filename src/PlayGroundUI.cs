/*
 * Drives the stage-select screen and its per-stage leaderboards. Create sizes the per-stage
 * arrays, fills the labels and builds one leaderboard tab per stage. Each tab, and the See
 * Leaderboard button, goes through SeeLeaderBoardByID, which either asks the server or shows
 * cached data. Server replies come back through IGameListener.OnMessage: a leaderboard reply
 * renders the board, and a can-get-in reply starts or restarts CardGameUI. The shared
 * leaderBoardLock flag marks the board as open and gates every render, and the back button closes
 * an open board before it closes the screen.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PlayGroundUI : UIController, IGameListener
{
    /// <summary>
    /// Fetched from PrefabObject in Create, which replaces any value assigned beforehand.
    /// </summary>
    public UI_PlayGround _UIPlayGround;

    private const ushort StringID1001 = 1001;
    private const ushort StringID1002 = 1002;
    private const ushort StringID1005 = 1005;
    private const ushort StringID1006 = 1006;
    private const ushort StringID1007 = 1007;
    private const ushort StringID1009 = 1009;
    private const ushort StringID1010 = 1010;
    private const ushort StringID1011 = 1011;
    private const ushort StringID1057 = 1057;

    /// <summary>
    /// Stage count read from R_CardGameParser; it sizes the tabs, the cooldowns and the stage list.
    /// </summary>
    private int stageNumber;
    /// <summary>
    /// WordColor[3] is the idle tab text color and WordColor[2] is the selected one;
    /// ChangeLeaderBoardStaegeColor uses only those two.
    /// </summary>
    private Color[] WordColor = new Color[] {
        Color.white,
        new Color(1f, 0.9411765f, 0.5882353f),
        new Color(0.47058824f, 0.9411765f, 1f),
        new Color(0.9647059f, 0.7764706f, 1f)
        //白色、黃色、藍色、紫色
    };

    /// <summary>
    /// One timestamp per leaderboard stage; Create grows the array, and the boards' array, to the
    /// stage count.
    /// </summary>
    private DateTime[] seeLeaderBoardCoolDown = new DateTime[3];
    public UnitAllLeaderBoard unitAllLeaderBoard = new UnitAllLeaderBoard();

    protected override void Create()
    {
        // stageNumber must be read first, because the arrays, the banner and the tabs below all
        // size from it.
        stageNumber = R_CardGameParser.Instance.GetCount();
        // Both arrays grow to at least the stage count and never shrink. Array.Resize keeps
        // existing boards, while the cooldown array is recreated with default timestamps. With 5
        // stages, all five cooldowns are far in the past, so the first request for each stage goes
        // to the server.
        seeLeaderBoardCoolDown = new DateTime[Math.Max(stageNumber, seeLeaderBoardCoolDown.Length)];
        Array.Resize(ref UnitAllLeaderBoard.Instance.singleLeaderBoard, Math.Max(stageNumber, UnitAllLeaderBoard.Instance.singleLeaderBoard.Length));
        _UIPlayGround = PrefabObject.GetComponent<UI_PlayGround>();
        _UIPlayGround._currencySystem.Init();
        LoadUILableString();
        GenStageBanner(stageNumber);
        GenLeaderBoardStages();
        _UIPlayGround.BackBtn.onClick.AddListener(UIBackBtnOnClick);
        _UIPlayGround.SeeLeaderBoard.onClick.AddListener(UISeeLeaderBoardBtnOnClick);
        // The leaderboard and can-get-in listeners are tied to form visibility through these
        // handlers.
        EventHandler.OnShowForm = OnShowForm;
        EventHandler.OnHideForm = OnHideForm;
    }

    private void GoBack()
    {
        UIBackBtnOnClick();
    }

    private void OnShowForm()
    {
        CommonObject<ClientListener>.Object.AddListener(this, ClientObserver.CardGameCanGetIn);
        CommonObject<ClientListener>.Object.AddListener(this, ClientObserver.CardGameLeaderBoard);
    }

    private void OnHideForm()
    {
        CommonObject<ClientListener>.Object.RemoveListener(this, ClientObserver.CardGameCanGetIn);
        CommonObject<ClientListener>.Object.RemoveListener(this, ClientObserver.CardGameLeaderBoard);
    }

    private void LoadUILableString()
    {
        ReloadFreePlaySignLabel();
        // The stage title AA01 and the board title BA01 start in stage mode; SwitchLabelToBoard
        // and SwitchLabelToStage swap them later.
        _UIPlayGround.AA01.text = string.Format(R_String.Get(StringID1001));
        _UIPlayGround.BA01.text = string.Format(string.Empty);
        _UIPlayGround.BA05.text = string.Format(R_String.Get(StringID1007));
        _UIPlayGround.AA13.text = string.Format(R_String.Get(StringID1057));
    }

    private void ReloadFreePlaySignLabel()
    {
        // The free-play count is the sign number formatted into string 1002, and it is reloaded
        // after each game start.
        _UIPlayGround.AA06.text = string.Format(R_String.Get(StringID1002), R_CardGameParser.Instance.GetSignNumber());
    }

    private void GenLeaderBoardStages()
    {
        // Tabs are rebuilt from scratch, one per stage, each placed under the tab panel at the
        // origin and at unit scale.
        _UIPlayGround.LeaderBoardStages = new GameObject[stageNumber];
        for (int i = 0; i < stageNumber; i++)
        {
            _UIPlayGround.LeaderBoardStages[i] = Instantiate(_UIPlayGround.SingleStage);
            _UIPlayGround.LeaderBoardStages[i].transform.SetParent(_UIPlayGround.LeaderBoardStagePanel.transform);
            _UIPlayGround.LeaderBoardStages[i].transform.localPosition = Vector3.zero;
            _UIPlayGround.LeaderBoardStages[i].transform.localScale = Vector3.one;
            // A per-iteration local holds the 1-based stage id, so each click lambda keeps its own
            // value rather than the loop counter; tab 0 opens stage 1.
            int        leaderboardWantToSee    = i + 1;
            _UIPlayGround.LeaderBoardStages[i].GetComponent<Button>().onClick.AddListener(() =>
            {
                AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
                ChangeLeaderBoardStaegeColor(leaderboardWantToSee);
                SeeLeaderBoardByID(leaderboardWantToSee);
            });

            // Tabs 0, 1 and 2 get labels 1009, 1010 and 1011; any further tab reuses 1009.
            switch (i)
            {
                case 0:
                    _UIPlayGround.LeaderBoardStages[i].transform.GetChild(1).GetComponent<Text>().text = R_String.Get(StringID1009);
                    break;
                case 1:
                    _UIPlayGround.LeaderBoardStages[i].transform.GetChild(1).GetComponent<Text>().text = R_String.Get(StringID1010);
                    break;
                case 2:
                    _UIPlayGround.LeaderBoardStages[i].transform.GetChild(1).GetComponent<Text>().text = R_String.Get(StringID1011);
                    break;
                default:
                    _UIPlayGround.LeaderBoardStages[i].transform.GetChild(1).GetComponent<Text>().text = R_String.Get(StringID1009);
                    break;
            }
            _UIPlayGround.LeaderBoardStages[i].SetActive(true);
        }
    }

    public void StartGameByMode(int result)
    {
        // Only result 0 starts a game; any other value leaves the screen unchanged.
        if (result == 0)
        {
            AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
            // With the not-see lock, CardGameUI.OnMessage skips game results until the lock
            // changes.
            CardGameCanGetIn.Instance.scoreBoardLock = CardGameCanGetIn.SCOREBOARD_LOCK_NOT_SEE;
            // An existing CardGameUI is reset in place with GameStart; otherwise it is shown
            // instead.
            if (UIStation.Exist<CardGameUI>())
            {
                UIStation.Class<CardGameUI>().GameStart();
            }
            else
            {
                UIStation.Class<CardGameUI>().Show();
            }
            // The free-play label and the stage cells are redrawn after entry so they show the
            // current sign count.
            ReloadFreePlaySignLabel();
            ReloadStageBanner();
        }
    }
    //向server要資料
    public void SeeLeaderBoardByID(int stageID)
    {
        // Stage ids are 1-based, so stage 1 uses slot 0.
        int idx = stageID - 1;
        // The stage index and leaderBoardLock are set before the cooldown check, so both the
        // server reply and the cached render use this index. For example, stage id 3 uses slot 2.
        UnitAllLeaderBoard.Instance.leaderBoardStageToSee = idx;
        UnitAllLeaderBoard.Instance.leaderBoardLock = true;
        // A stage is re-requested only if more than 2 seconds have passed since its last request.
        // A request at 0 s and a click at 1.5 s shows the cached board, while a click at 2.5 s
        // asks the server again.
        if (DateTime.Now.Subtract(seeLeaderBoardCoolDown[idx]).TotalSeconds > 2)
        {
            seeLeaderBoardCoolDown[idx] = DateTime.Now;
            PlayerControl.CurrentControl.Send_SeeLeaderBoard((byte)stageID);
        }
        else
        {
            ShowLeaderBoard(UnitAllLeaderBoard.Instance.singleLeaderBoard[idx], true);
        }
    }

    private void ShowLeaderBoard(UnitStageLeaderBoard singleBoard, bool isCache = false)
    {
        // Rendering happens only while leaderBoardLock is set, so a reply that arrives after the
        // back button closed the board does not reopen it.
        if(UnitAllLeaderBoard.Instance.leaderBoardLock == true)
        {
            SwitchLabelToBoard();
            _UIPlayGround.BA04.text = string.Format(R_String.Get(StringID1006), singleBoard.myRank);
            _UIPlayGround.leaderBoardVScroll.totalCount = singleBoard.length;
            _UIPlayGround.leaderBoardVScroll.RefillCells();
            // Old top-three listeners are cleared before the fill methods add new ones; otherwise
            // a click would also open the players of earlier boards.
            RemoveAllLeaderBoardListener();
            if (isCache)
                ShowFirstThreeCache();
            else
                ShowFirstThree();
            _UIPlayGround.leaderBoardPanel.SetActive(true);
        }
    }

    private void ShowFirstThree()
    {
        CardLeaderBoard record;
        //leaderBoardStageToSee從0起
        int index = UnitAllLeaderBoard.Instance.leaderBoardStageToSee;
        //一下為初始化
        _UIPlayGround.St1Img.texture = _UIPlayGround.DefaultImg;
        _UIPlayGround.St1Name.text = "從缺";
        _UIPlayGround.St1Score.text = "0";

        _UIPlayGround.St2Img.texture = _UIPlayGround.DefaultImg;
        _UIPlayGround.St2Name.text = "從缺";
        _UIPlayGround.St2Score.text = "0";

        _UIPlayGround.St3Img.texture = _UIPlayGround.DefaultImg;
        _UIPlayGround.St3Name.text = "從缺";
        _UIPlayGround.St3Score.text = "0";

        // Slots fill only as far as the board has records. With 2 records, slots 1 and 2 are
        // filled, and slot 3 keeps the default image, the placeholder name, a score of 0 and no
        // listener.
        if (UnitAllLeaderBoard.Instance.singleLeaderBoard[index].length >= 1)
        {
            record = UnitAllLeaderBoard.Instance.singleLeaderBoard[index][0];
            _UIPlayGround.St1Img.LoadPersonalImage(record.CardID, record.FBNo);
            _UIPlayGround.St2Img.texture = _UIPlayGround.DefaultImg;
            _UIPlayGround.St3Img.texture = _UIPlayGround.DefaultImg;
            // The loaded texture is stored on the board as RankOne so that ShowFirstThreeCache can
            // reuse it without loading again.
            UnitAllLeaderBoard.Instance.singleLeaderBoard[index].RankOne = _UIPlayGround.St1Img.texture;
            _UIPlayGround.St1Name.text = record.NickName;
            _UIPlayGround.St1Score.text = record.HighestScore.ToString();
            // CardID is copied to a local so the lambda keeps this record's id after record is
            // reassigned for the next slot.
            uint    CardID = record.CardID;
            _UIPlayGround.St1Btuuon.onClick.AddListener(()=>PersonalStage.Instance.OpenPersonalStage(CardID, 0));
        }

        if (UnitAllLeaderBoard.Instance.singleLeaderBoard[index].length >= 2)
        {
            record = UnitAllLeaderBoard.Instance.singleLeaderBoard[index][1];
            _UIPlayGround.St2Img.LoadPersonalImage(record.CardID, record.FBNo);
            _UIPlayGround.St3Img.texture = _UIPlayGround.DefaultImg;
            UnitAllLeaderBoard.Instance.singleLeaderBoard[index].RankTwo = _UIPlayGround.St2Img.texture;
            _UIPlayGround.St2Name.text = record.NickName;
            _UIPlayGround.St2Score.text = record.HighestScore.ToString();
            uint    CardID = record.CardID;
            _UIPlayGround.St2Btuuon.onClick.AddListener(() => PersonalStage.Instance.OpenPersonalStage(CardID, 0));
        }

        if (UnitAllLeaderBoard.Instance.singleLeaderBoard[index].length >= 3)
        {
            record = UnitAllLeaderBoard.Instance.singleLeaderBoard[index][2];
            _UIPlayGround.St3Img.LoadPersonalImage(record.CardID, record.FBNo);
            UnitAllLeaderBoard.Instance.singleLeaderBoard[index].RankThree = _UIPlayGround.St3Img.texture;
            _UIPlayGround.St3Name.text = record.NickName;
            _UIPlayGround.St3Score.text = record.HighestScore.ToString();
            uint    CardID = record.CardID;
            _UIPlayGround.St3Btuuon.onClick.AddListener(() => PersonalStage.Instance.OpenPersonalStage(CardID, 0));
        }
    }

    private void ShowFirstThreeCache()
    {
        CardLeaderBoard record;
        int index = UnitAllLeaderBoard.Instance.leaderBoardStageToSee;

        _UIPlayGround.St1Img.texture = _UIPlayGround.DefaultImg;
        _UIPlayGround.St1Name.text = "從缺";
        _UIPlayGround.St1Score.text = "0";

        _UIPlayGround.St2Img.texture = _UIPlayGround.DefaultImg;
        _UIPlayGround.St2Name.text = "從缺";
        _UIPlayGround.St2Score.text = "0";

        _UIPlayGround.St3Img.texture = _UIPlayGround.DefaultImg;
        _UIPlayGround.St3Name.text = "從缺";
        _UIPlayGround.St3Score.text = "0";

        if (UnitAllLeaderBoard.Instance.singleLeaderBoard[index].length >= 1)
        {
            record = UnitAllLeaderBoard.Instance.singleLeaderBoard[index][0];
            // Cached renders take the textures saved by an earlier ShowFirstThree instead of
            // loading images again.
            _UIPlayGround.St1Img.texture = UnitAllLeaderBoard.Instance.singleLeaderBoard[index].RankOne;
            _UIPlayGround.St1Name.text = record.NickName;
            _UIPlayGround.St1Score.text = record.HighestScore.ToString();
            uint CardID = record.CardID;
            _UIPlayGround.St1Btuuon.onClick.AddListener(() => PersonalStage.Instance.OpenPersonalStage(CardID, 0));
        }
        
        if (UnitAllLeaderBoard.Instance.singleLeaderBoard[index].length >= 2)
        {
            record = UnitAllLeaderBoard.Instance.singleLeaderBoard[index][1];
            _UIPlayGround.St2Img.texture = UnitAllLeaderBoard.Instance.singleLeaderBoard[index].RankTwo;
            _UIPlayGround.St2Name.text = record.NickName;
            _UIPlayGround.St2Score.text = record.HighestScore.ToString();
            uint CardID = record.CardID;
            _UIPlayGround.St2Btuuon.onClick.AddListener(() => PersonalStage.Instance.OpenPersonalStage(CardID, 0));
        }
        
        if (UnitAllLeaderBoard.Instance.singleLeaderBoard[index].length >= 3)
        {
            record = UnitAllLeaderBoard.Instance.singleLeaderBoard[index][2];
            _UIPlayGround.St3Img.texture = UnitAllLeaderBoard.Instance.singleLeaderBoard[index].RankThree;
            _UIPlayGround.St3Name.text = record.NickName;
            _UIPlayGround.St3Score.text = record.HighestScore.ToString();
            uint CardID = record.CardID;
            _UIPlayGround.St3Btuuon.onClick.AddListener(() => PersonalStage.Instance.OpenPersonalStage(CardID, 0));
        }
    }

    private void RemoveAllLeaderBoardListener()
    {
        _UIPlayGround.St1Btuuon.onClick.RemoveAllListeners();
        _UIPlayGround.St2Btuuon.onClick.RemoveAllListeners();
        _UIPlayGround.St3Btuuon.onClick.RemoveAllListeners();
    }

    private void InitLeaderBoardCoolDownTime()
    {
        for (int i = 0; i < seeLeaderBoardCoolDown.Length; i++)
        {
            // Each slot is set 2 seconds in the past, so the strictly-greater check in
            // SeeLeaderBoardByID passes as soon as any further time has elapsed.
            seeLeaderBoardCoolDown[i] = DateTime.Now.Subtract(new TimeSpan(0, 0, 2));
        }
    }

    private void ChangeLeaderBoardStaegeColor(int stageChangeColor)
    {
        for (int i = 0; i < stageNumber; i++)
        {
            // Every tab is reset to the idle color before the chosen one is highlighted; stage id
            // 3 highlights tab index 2.
            _UIPlayGround.LeaderBoardStages[i].transform.GetChild(1).GetComponent<Text>().color =  WordColor[3];
        }
        int index = stageChangeColor - 1;//我要改顏色的id-1剛好是gameobject的index
        _UIPlayGround.LeaderBoardStages[index].transform.GetChild(1).GetComponent<Text>().color = WordColor[2];
    }

    private void GenStageBanner(int _stageNumber)
    {
        // Only the count is set here; ReloadStageBanner also refills the cells.
        _UIPlayGround.stageBoardVScroll.totalCount = _stageNumber;
    }

    private void ReloadStageBanner()
    {
        _UIPlayGround.stageBoardVScroll.totalCount = stageNumber;
        _UIPlayGround.stageBoardVScroll.RefillCells();
    }

    private void SwitchLabelToStage()
    {
        _UIPlayGround.AA01.text = string.Format(R_String.Get(StringID1001));
        _UIPlayGround.BA01.text = string.Empty;
    }

    private void SwitchLabelToBoard()
    {
        // AA01 and BA01 act as alternating titles: board mode clears the stage title and shows
        // string 1005.
        _UIPlayGround.AA01.text = string.Empty;
        _UIPlayGround.BA01.text = string.Format(R_String.Get(StringID1005));
    }

    public void ShowShopDiamond()
    {
        _UIPlayGround.ShopBuyDiamond.SetActive(true);
    }

    public void UIBackBtnOnClick()
    {
        AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
        // The back button closes an open leaderboard first, and it hides the playground only when
        // no board is open.
        if ( UnitAllLeaderBoard.Instance.leaderBoardLock == true)
        {
            SwitchLabelToStage();
            ClickBackBtnWhenLeaderBoardIsOpen();
        }
        else
        {
            ClosePlayGroundUI();
        }
    }

    private void ClosePlayGroundUI()
    {
        AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
        // Marks the card game as not entered on the shared CardGameCanGetIn before hiding.
        CardGameCanGetIn.Instance.playCardGameLock = CardGameCanGetIn.GAME_LOCK_NOT_ENTER;
        UIStation.Class<PlayGroundUI>().Hide();
    }
    private void UISeeLeaderBoardBtnOnClick()
    {
        AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
        // The See Leaderboard button always opens stage 1 and highlights its tab.
        ChangeLeaderBoardStaegeColor(1);
        SeeLeaderBoardByID(1);
    }

    private void ClickBackBtnWhenLeaderBoardIsOpen()
    {
        AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
        //關閉LeaderBoardPanel
        UnitAllLeaderBoard.Instance.leaderBoardLock = false;
        _UIPlayGround.leaderBoardPanel.SetActive(false);
    }
    void IGameListener.OnMessage(int observer)
    {
        if (observer == (int)ClientObserver.CardGameLeaderBoard)
        {
            // A leaderboard reply renders the stage last selected in SeeLeaderBoardByID, not a
            // stage carried by the message.
            ShowLeaderBoard(UnitAllLeaderBoard.Instance.singleLeaderBoard[UnitAllLeaderBoard.Instance.leaderBoardStageToSee]);
        }
        if(observer == (int)ClientObserver.CardGameCanGetIn)
        {
            // getIN is passed on as the result code, and StartGameByMode acts only on 0.
            StartGameByMode(CardGameCanGetIn.Instance.getIN);
        }
    }

    protected override void OnBackPressed()
    {
        // The back key is ignored while a CardGameUI exists, so it cannot close the playground
        // under a running game.
        if (UIStation.Exist<CardGameUI>() == false)
        {
            GoBack();
        }
    }
}
