/*
 * Runs one card-matching session on the UI framework. Create wires the panel and starts the first
 * round; GameStart rebuilds the controller, timer and card grid; each card button sends taps
 * through SingleCardOnClick to the controller. When a round's cards run out, CalReaminCard clears
 * the grid and deals a fresh stage. The score panel opens only from IGameListener.OnMessage, which
 * listens for card game results only while the form is shown. Both score board buttons remove the
 * controller and timer components and reset the shared CardGameCanGetIn and CalScore singletons.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CardGameUI : UIController, IGameListener
{
    //UIString
    private const ushort STRING_1015 = 1015;
    private const ushort STRING_1017 = 1017;
    private const ushort STRING_1052 = 1052;
    private const ushort STRING_1053 = 1053;
    private const ushort STRING_1054 = 1054;
    private const ushort STRING_1055 = 1055;
    private const ushort STRING_1058 = 1058;
    private const ushort STRING_1061 = 1061;
    private const ushort STRING_1062 = 1062;
    private const ushort STRING_1063 = 1063;
    private const ushort BACKGROUND_MUSIC = 34;
    private const ushort SOUND_SE36 = 36;


    private const int TESTMODETIME = 10;
    /// <summary>
    /// Set once in Create from the prefab; every other member reaches the panel widgets through it.
    /// </summary>
    private UI_CardGamePanel _cardGamePanel;
    private CardGameTimer _cardGameTimer;
    /// <summary>
    /// Fetched or added on PrefabObject by InitGameControler on each GameStart, and destroyed by
    /// either score board button.
    /// </summary>
    private CardGameControler _cardGameControler;

    //Timer
    private void InitGameTimer(int stageTime)
    {
        //Create and init GameTimer
        _cardGameTimer = PrefabObject.GetComponent<CardGameTimer>();
        // Reuses a timer already on the prefab and adds one only when none exists, so repeated
        // GameStart calls keep a single component.
        if (_cardGameTimer == null)
        {
            _cardGameTimer = PrefabObject.AddComponent<CardGameTimer>();
        }
        // The countdown window runs from now to now plus stageTime seconds; a stageTime of 60 puts
        // the end one minute after this call. The timer is also given a reference to the panel.
        _cardGameTimer.timeNow = System.DateTime.Now;
        _cardGameTimer.endTime = System.DateTime.Now.AddSeconds(stageTime);
        _cardGameTimer._cardGamePanel = _cardGamePanel;
    }

    //UI
    protected override void Create()
    {
        // Create runs the first GameStart itself, so the panel must be fetched and the labels
        // loaded first. The score buttons are wired once here and are not wired again on replays.
        _cardGamePanel = PrefabObject.GetComponent<UI_CardGamePanel>();
        // Multi-touch stays off while this form is alive; OnHideForm turns it back on.
        Input.multiTouchEnabled = false;
        LoadUILableString();
        GameStart();
        _cardGamePanel.DA7_button.onClick.AddListener(ScoreBoardReturnButtonOnClick);
        _cardGamePanel.DA8_button.onClick.AddListener(ScoreBoardPlayAgainButtonOnClick);

        EventHandler.OnShowForm = OnShowForm;
        EventHandler.OnHideForm = OnHideForm;
    }
    private void OnShowForm()
    {
        LoadUIMusic();
        // The result listener exists only between OnShowForm and OnHideForm, so results that
        // arrive while the form is hidden are not handled here.
        CommonObject<ClientListener>.Object.AddListener(this, ClientObserver.CardGameResult);
    }

    private void OnHideForm()
    {
        StopUIMusic();
        Input.multiTouchEnabled = true;
        CommonObject<ClientListener>.Object.RemoveListener(this, ClientObserver.CardGameResult);
    }

    private void LoadUILableString()
    {
        // Label text comes from the string table by id. DA8 starts with 1055, and
        // ChangeNextGameLabelCost may switch it later.
        _cardGamePanel.CA2.text = R_String.Get(STRING_1015);
        _cardGamePanel.DA2.text = R_String.Get(STRING_1017);
        _cardGamePanel.DA7.text = R_String.Get(STRING_1053);
        _cardGamePanel.DA8.text = R_String.Get(STRING_1055);
    }

    private void LoadUIMusic()
    {
        AudioClipManager.Instance.PlayMusic(BACKGROUND_MUSIC);
        AudioClipManager.Instance.CardGamePlayBGM();
    }
    private void StopUIMusic()
    {
        AudioClipManager.Instance.PauseBGM();
    }

    //initial UI
    public void GameStart()
    {
        // Order matters: old cards are destroyed before the controller is rebuilt, and the
        // controller loads stage data before InitGameTimer reads cardGameStageTime. The grid is
        // dealt last. This runs from Create, and from PlayGroundUI.StartGameByMode for a replay
        // when this form already exists.
        CloseScoreBoardAtStart();
        DestroyAllCardOnPanel();
        ResetAllUIInfo();
        InitGameControler();
        InitGameTimer(_cardGameControler.cardGameStageTime);
        TriggerGameTimer();
        CreateCardPanel();
        // Flags the session as running on the shared CardGameCanGetIn instance.
        CardGameCanGetIn.Instance.gameStart = true;
    }
    private void InitGameControler()
    {
        //Create and init cardGameControler
        _cardGameControler = PrefabObject.GetComponent<CardGameControler>();
        if (_cardGameControler == null)
        {
            _cardGameControler = PrefabObject.AddComponent<CardGameControler>();
        }
        // Stage data has to be loaded here because both the timer length and CreateCardPanel read
        // from the controller afterwards.
        _cardGameControler.LoadStageData();
    }

    private void CreateCardPanel()
    {
        _cardGameControler.CreateNewStageAttr();

        int arrangeCol = _cardGameControler.DetermineCardConstraint();
        int totalCards = _cardGameControler.totalCardNumber;
        // The array is replaced each round; DestroyAllCardOnPanel depends on it still holding the
        // previous round's cards when it runs.
        _cardGamePanel.duplicateObject = new GameObject[totalCards];

        // If the grid uses a fixed column count, a value of 4 with 12 cards lays out 3 rows.
        _cardGamePanel.gamePalel.GetComponent<GridLayoutGroup>().constraintCount = arrangeCol;

        for (int i = 0; i < totalCards; i++)
        {
            GenSingleCard(i);
        }
    }


    private void GenSingleCard(int index)
    {
        //gen one card
        _cardGamePanel.duplicateObject[index] = Instantiate(_cardGamePanel.originImage);
        // Parent, position and scale are set right after Instantiate, so the copy sits under the
        // grid at the origin and at unit scale.
        _cardGamePanel.duplicateObject[index].transform.SetParent(_cardGamePanel.gamePalel.transform);
        _cardGamePanel.duplicateObject[index].transform.localPosition = Vector3.zero;
        _cardGamePanel.duplicateObject[index].transform.localScale    = Vector3.one;

        //change image and control
        var cardAttr = _cardGamePanel.duplicateObject[index].GetComponent<CardAttr>();
        // The controller assigns this card's attributes by index; the face image is then loaded
        // from the dollID it assigned.
        _cardGameControler.GiveCardAttr(index, cardAttr);

        // The prefab layout is fixed: the first child of child 0 is the face image, and child 1 is
        // the tap button.
        Transform _open = _cardGamePanel.duplicateObject[index].transform.GetChild(0).GetChild(0);
        Transform _btn = _cardGamePanel.duplicateObject[index].transform.GetChild(1);
        _open.GetComponent<Image>().LoadDoll((ushort)cardAttr.dollID);
        // index is this method's parameter, so each lambda keeps its own card's index.
        _btn.GetComponent<Button>().onClick.AddListener(() => { SingleCardOnClick(index); });
        _cardGamePanel.duplicateObject[index].SetActive(true);
    }

    //findTheBingo
    private void SingleCardOnClick(int index)
    {
        // The tapped card is opened first, and then the controller decides whether it completes a
        // match. Only a match updates the score text, which is read from CalScore's client-side
        // total.
        _cardGameControler.CardTurnOpen(_cardGamePanel.duplicateObject[index]);
        bool result = _cardGameControler.DetermineResult(_cardGamePanel.duplicateObject[index]);

        if (result)
        {
            _cardGameControler.CompareSuccess();
            _cardGamePanel.countBingo.text = CalScore.Instance.clientToTotalBingo.ToString();
        }
    }
    public void CalReaminCard()
    {
        // Once the controller reports zero cards left, the grid is cleared, the stage is completed
        // and a new panel is dealt, so play continues with a new round.
        _cardGameControler.ReduceCardCount();
        if (_cardGameControler.IsRemainCardZero())
        {
            DestroyAllCardOnPanel();
            _cardGameControler.CompleteStage();
            CreateCardPanel();
        }
    }

    public void CloseScoreBoard()
    {
        // Returns to the playground, showing it when it does not exist, before hiding this form.
        if (UIStation.Exist<PlayGroundUI>() == false)
        {
            UIStation.Class<PlayGroundUI>().Show();
        }
        UIStation.Class<CardGameUI>().Hide();
    }

    private void DestroyAllCardOnPanel()
    {
        for (int i = 0; i < _cardGamePanel.duplicateObject.Length; i++)
        {
            Destroy(_cardGamePanel.duplicateObject[i]);
        }
    }

    private IEnumerator DestroyByID(int[] ID)
    {
        // Waits one second and then destroys the given card indexes. It must be started as a
        // coroutine, and its indexes refer to the current duplicateObject array.
        yield return new WaitForSeconds(1f);
        foreach (int i in ID)
        {
            Destroy(_cardGamePanel.duplicateObject[i]);
        }
    }

    public void ShowScorePanel(int totalBaingo, int rank, int MessageID = 0)
    {
        // Fills the panel first. It then releases the play lock, stops the music, updates the
        // replay label and plays the result sound, and only then reveals the panel.
        _cardGamePanel.DA3.LoadSprite(_cardGameControler.cardGameData.StageRoll);
        CalFinalScore(totalBaingo);

        // Rank text has three sources. A leaderboard rank is used when the controller accepts it,
        // then a specific message id from the server result, and otherwise the same format string
        // with a fixed not-ranked text.
        if (_cardGameControler.IsInLeaderBoard(rank))
        {
            _cardGamePanel.DA6.text = string.Format(R_String.Get(STRING_1052), rank);
        }
        else if (MessageID != 0)
        {
            _cardGamePanel.DA6.text = R_String.Get(MessageID);
        }
        else
        {
            _cardGamePanel.DA6.text = string.Format(R_String.Get(STRING_1052), "未進前100名");
        }

        _cardGameControler.ReSetPlayCardGameLock();
        StopUIMusic();
        ChangeNextGameLabelCost();
        AudioClipManager.Instance.PlaySound(SOUND_SE36);
        _cardGamePanel.scorePanel.SetActive(true);
    }
    //Timer trigger
    private void TriggerGameTimer()
    {
        _cardGameTimer.CalTime();
    }

    private void CalFinalScore(int totalBingo)
    {
        _cardGamePanel.DA5.text = totalBingo.ToString();
        // The controller picks the NPC comment string id from the bingo total.
        _cardGamePanel.DA4.text = R_String.Get(_cardGameControler.GetNPCCommantID(totalBingo));
    }

    private void ScoreBoardReturnButtonOnClick()
    {
        // Removes the session's controller and timer components and clears both shared singletons
        // before returning to the playground.
        Destroy(_cardGameControler);
        Destroy(_cardGameTimer);
        CardGameCanGetIn.Instance.ResetAllData();
        CalScore.Instance.ResetAllData();
        CloseScoreBoard();
    }

    private void ScoreBoardPlayAgainButtonOnClick()
    {
        Destroy(_cardGameControler);
        Destroy(_cardGameTimer);
        // Unlike the return button, this keeps the stage info, so the same cardGameIdWantToPlay
        // can be chosen again.
        CardGameCanGetIn.Instance.ResetDataWithOutStageInfo();
        CalScore.Instance.ResetAllData();
        StageTrigger.Instance.ChooseStage(CardGameCanGetIn.Instance.cardGameIdWantToPlay);
    }

    private void ResetAllUIInfo()
    {
        _cardGamePanel.countBingo.text = ("0");
    }

    private void CloseScoreBoardAtStart()
    {
        _cardGamePanel.ScoreBlackBoard.SetActive(false);
        _cardGamePanel.scorePanel.SetActive(false);
    }


    private void ChangeNextGameLabelCost()
    {
        // A positive sign number selects label 1054; otherwise the label is 1055, the same text
        // LoadUILableString starts with.
        if (R_CardGameParser.Instance.GetSignNumber() > 0)
        {
            _cardGamePanel.DA8.text = R_String.Get(STRING_1054);
        }
        else
        {
            _cardGamePanel.DA8.text = R_String.Get(STRING_1055);
        }
    }

    //Shop
    public void ShowShopDiamond()
    {
        _cardGamePanel.ShopBuyDiamond.SetActive(true);
    }
    void IGameListener.OnMessage(int observer)
    {
        if (observer == (int)ClientObserver.CardGameResult)
        {
            // Results are ignored unless the score board lock allows viewing; PlayGroundUI sets it
            // to the not-see value when a game starts.
            if (CardGameCanGetIn.Instance.scoreBoardLock == CardGameCanGetIn.SCOREBOARD_LOCK_CAN_SEE)
            {
                // Result 0 shows the server's bingo total and rank. Results 1 to 4 show the
                // client's own total with rank 0 and a message string. Any other value shows
                // nothing.
                switch (CalScore.Instance.serverBackResult)
                {
                    case 0:
                        ShowScorePanel(CalScore.Instance.serverBackTotalBingo, CalScore.Instance.serverBackRank);
                        break;
                    case 1:
                        ShowScorePanel(CalScore.Instance.clientToTotalBingo, 0, STRING_1061);
                        break;
                    case 2:
                        ShowScorePanel(CalScore.Instance.clientToTotalBingo, 0, STRING_1062);
                        break;
                    case 3:
                        ShowScorePanel(CalScore.Instance.clientToTotalBingo, 0, STRING_1063);
                        break;
                    case 4:
                        ShowScorePanel(CalScore.Instance.clientToTotalBingo, 0, STRING_1058);
                        break;
                }
            }
        }
    }
    /// <summary>
    /// The back key does nothing on this form, and PlayGroundUI.OnBackPressed also ignores it while
    /// this form exists.
    /// </summary>
    protected override void OnBackPressed()
    {
    }
}
