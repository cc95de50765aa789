/*
 * Each frame while the game is started, works out the time left until endTime and shows it as
 * minutes, seconds and hundredths. Under 15 seconds it starts a blinking effect, at zero it holds
 * 00:00:00 for a one-second grace period, and after that it ends the game. EndGame sends the
 * finish packet with the stage scores and the bingo total, and then resets the stage scores. A
 * 3-second delayed check reports a fallback result if no server rank has arrived.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CardGameTimer : MonoBehaviour
{
    public DateTime timeNow;
    public DateTime endTime;
    public UI_CardGamePanel _cardGamePanel;
    TimeSpan restTime;
    const int mercyTime = 1; //寬限時間

    public bool fifteenComeDownColor = true;
    /// <summary>
    /// Static, so it is shared by all timers; it keeps InvokeRepeating from starting again every
    /// frame.
    /// </summary>
    private static bool startFinalComeDownEffect;
    const int FinalComeDownTime = 15;

    // Use this for initialization
    void Start()
    {
        _cardGamePanel = this.GetComponent<UI_CardGamePanel>();
        ResetTextColorIndo();
    }

    // Update is called once per frame
    void Update()
    {
        CalTime();
    }

    public void CalTime()
    {
        if (CardGameCanGetIn.Instance.gameStart)
        {
            restTime = endTime - DateTime.Now;
            if (restTime.TotalSeconds > 0)
            {
                // Milliseconds / 10 gives hundredths, so 1 min 5.437 s shows as 01:05:43. Minutes
                // is only the minutes component, so any hours are dropped.
                _cardGamePanel.countDownTime.text = String.Format("{0:00}:{1:00}:{2:00}", restTime.Minutes, restTime.Seconds, restTime.Milliseconds / 10);
                if (restTime.TotalSeconds < 15 && !startFinalComeDownEffect)
                {
                    // Runs only once per game, because the static flag is set right after.
                    _cardGamePanel.FinalComeDownEffect.SetActive(true);
                    InvokeRepeating("fifteenComeDownBlinkEffect", 0f, 0.25f);
                    startFinalComeDownEffect = true;
                }
            }
            //寬限時間
            if (0 >= restTime.TotalSeconds && restTime.TotalSeconds >= -1)
            {
                // From 0 down to −1 second the display stays at zero and the game continues.
                _cardGamePanel.countDownTime.text = "00:00:00";
            }

            if (restTime.TotalSeconds < -1)
            {
                // Past −1 second the blinking stops and the colour resets; EndGame clears
                // gameStart, so this branch runs only once.
                CancelInvoke("fifteenComeDownBlinkEffect");
                _cardGamePanel.FinalComeDownEffect.SetActive(false);
                ResetTextColorIndo();
                EndGame();
            }
        }
        else //第一次修復 時間剩餘為負
        {
            // Shown whenever the game is not started.
            _cardGamePanel.countDownTime.text = "00:00:00";
        }
    }

    void EndGame()
    {
        CardGameCanGetIn.Instance.gameStart = false;
        CardGameCanGetIn.Instance.scoreBoardLock = CardGameCanGetIn.SCOREBOARD_LOCK_CAN_SEE;
        ClientSend_FinishCardGame();
        _cardGamePanel.ScoreBlackBoard.SetActive(true);
        UnionSingleStageScoreList.Instance.ResetAllData();
    }

    private void fifteenComeDownBlinkEffect()
    {
        // Called every 0.25 s; it alternates between the normal colour and the warning colour.
        _cardGamePanel.countDownTime.color = fifteenComeDownColor ? _cardGamePanel.normalTimeColor : _cardGamePanel.fifteenSecondColor;
        fifteenComeDownColor = !fifteenComeDownColor;
    }

    private void ResetTextColorIndo()
    {
        _cardGamePanel.countDownTime.color = _cardGamePanel.normalTimeColor;
        fifteenComeDownColor = true;
        // Clears the static guard so the blink effect can start again in the next game.
        startFinalComeDownEffect = false;
    }


    /// <summary>
    /// 客戶端發送結束遊戲封包
    /// </summary>
    private void ClientSend_FinishCardGame() // 每一關和為數是從1關開始
    {
        // Runs before EndGame resets the stage scores. The game ID is cast to byte and the bingo
        // total to uint.
        PlayerControl.CurrentControl.Send_FinishCardGame(
            (byte)CardGameCanGetIn.Instance.cardGameIdWantToPlay,
            UnionSingleStageScoreList.Instance,
            (uint)CalScore.Instance.clientToTotalBingo,
            PlayerControl.CurrentControl.PlayerData.CardGamePassword);

        // Checks after 3 seconds whether a rank has come back.
        Invoke("CheckServerResRank", 3f);
    }

    void CheckServerResRank()
    {
        if (!CalScore.Instance.receiveServerRank)
        {
            // If no rank came back, it sets serverBackResult to 5 and notifies the CardGameResult
            // listeners.
            CalScore.Instance.serverBackResult = 5;
            CommonObject<ClientListener>.Object.Send(ClientObserver.CardGameResult);
        }

    }



}
