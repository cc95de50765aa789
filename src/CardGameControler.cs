/*
 * Runs a card-matching game. LoadStageData reads the table row and the starting stage, then
 * CreateNewStageAttr builds a shuffled answer list and a shuffled doll-ID pool and adds a score
 * entry for the stage. GiveCardAttr then gives each card its pair answer and doll. DetermineResult
 * is called for each flipped card and alternates between first and second flips; after a second
 * flip it starts a coroutine that flips both cards back or destroys their children. CompleteStage
 * must run between stages, because it moves the stage forward and clears the lists that
 * CreateNewStageAttr appends to.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CardGameControler : MonoBehaviour
{
    public CardGameUI _cardGameUI;

    const int SCORECOMMENTDEFAULT = 1018;
    const int SOUND_SE_0033 = 35;

    /// <summary>
    /// Card count for each stage index; nowStage must stay within 0–8.
    /// </summary>
    private static int[] modeCardNumber = { 6, 8, 10, 12, 16, 18, 20, 24, 30 };
    /// <summary>
    /// Parallel to modeCardNumber by stage index; DetermineCardConstraint returns the entry for
    /// nowStage.
    /// </summary>
    private static int[] modeCardConstraint = { 2, 2, 2, 3, 4, 3, 4, 4, 5 };
    /// <summary>
    /// Inclusive bounds of doll IDs; the IDs in dollIDException are removed from this range,
    /// leaving 306.
    /// </summary>
    private static int[] dollIDRange = { 1, 308 };
    private static int[] dollIDException = { 114, 278 };
    /// <summary>
    /// Each score band has an inclusive range of comment IDs, and GetNPCCommantID adds 1 to the
    /// upper bound because Random.Next excludes it.
    /// </summary>
    private static int[] scoreCommentD = { 1018, 1023 };
    private static int[] scoreCommentC = { 1024, 1029 };
    private static int[] scoreCommentB = { 1030, 1035 };
    private static int[] scoreCommentA = { 1036, 1041 };
    public int remainCard;
    public int nowStage;
    public int totalCardNumber;
    public int thisRoundPlayStageNumber;
    /// <summary>
    /// Shared by every instance, both for shuffling and for choosing comments.
    /// </summary>
    private static System.Random rng = new System.Random(Guid.NewGuid().GetHashCode());

    public List<GameObject> bufferCardList = new List<GameObject>();
    public List<GameObject> thisCardList = new List<GameObject>();
    /// <summary>
    /// Goes up by one on each first flip, so the first and second card of the nth pair sit at the
    /// same index in bufferCardList and thisCardList.
    /// </summary>
    private int bufferListCounterIndex = -1;
    private bool firstTimeOpenCard = true;
    List<int> cardAnser = new List<int>();
    List<int> dollIDList = new List<int>();

    private Vector3 startPos = new Vector3(0f, 0f, 0f);
    private Vector3 middlePos = new Vector3(0f, 90f, 0f);
    private Vector3 endPos = new Vector3(0f, 180f, 0f);

    public R_CardGame cardGameData;
    public int cardGameStageTime;
    
    public void LoadStageData()
    {
        cardGameData = TableData.GetData<R_CardGame>(CardGameCanGetIn.Instance.cardGameIdWantToPlay);
        _cardGameUI = transform.parent.GetComponent<CardGameUI>();
        this.cardGameStageTime = cardGameData.StageTime;
        // StartPanel is 1-based, while nowStage is a 0-based index into the mode arrays.
        this.nowStage = cardGameData.StartPanel - 1; //L1 plIndex 0
    }

    public void CreateNewStageAttr()
    {
        // For example, nowStage 2 gives 10 cards, which is 5 pairs.
        totalCardNumber = modeCardNumber[nowStage];
        remainCard = totalCardNumber;
        ShuffleCard(totalCardNumber);
        GenDollByID();
        // The entry at thisRoundPlayStageNumber is the one just added only if the list held
        // exactly that many entries before.
        UnionSingleStageScoreList.Instance.Add(new SingleStageScore());
        UnionSingleStageScoreList.Instance[thisRoundPlayStageNumber].ID = (byte)(nowStage + 1);
        UnionSingleStageScoreList.Instance[thisRoundPlayStageNumber].BingoScore = 0;
    }

    public int DetermineCardConstraint()
    {
        return modeCardConstraint[nowStage];
    }

    public void GiveCardAttr(int index, CardAttr cardattr)
    {
        cardattr.ID = index;
        // With 10 cards, cardAnser holds 0–9 shuffled, so v and v+5 both map to v % 5 and every
        // answer 0–4 appears exactly twice.
        cardattr.answer = cardAnser[index] % (totalCardNumber / 2);
        // The doll list is shuffled, so both cards of a pair share a doll and different answers
        // get different dolls; GenDollByID must have run first.
        cardattr.dollID = dollIDList[cardattr.answer];
    }

    //回傳是否消除
    public bool DetermineResult(GameObject card)
    {
        // A first flip only stores the card. A second flip compares its answer with the stored
        // card at the same pair index.
        CardAttr newCardAttr = card.GetComponent<CardAttr>();

        //為了第一張翻開,翻第二暫時不關閉但也不處理相同
        if (firstTimeOpenCard)
        {
            firstTimeOpenCard = !firstTimeOpenCard;
            bufferCardList.Add(card);
            bufferListCounterIndex++;
            return false;
        }
        thisCardList.Add(card);
        firstTimeOpenCard = !firstTimeOpenCard;
        //不同關閉
        if (newCardAttr.answer != bufferCardList[bufferListCounterIndex].GetComponent<CardAttr>().answer)
        {
            // thisCardList[bufferListCounterIndex] is the card just added, because each pair adds
            // one card to each list.
            StartCoroutine(OpenCardTurnClose(thisCardList[bufferListCounterIndex], bufferCardList[bufferListCounterIndex]));
            return false;
        }
        //相同處理   
        StartCoroutine(DestroySuccessCardIEnumerator(thisCardList[bufferListCounterIndex], bufferCardList[bufferListCounterIndex]));
        return true;
    }

    public void CardTurnOpen(GameObject card)
    {
        StartCoroutine(CardTurnOpenIEnumerator(card));
    }

    IEnumerator CardTurnOpenIEnumerator(GameObject card)
    {
        // Turns the card to 90° so it is edge-on, swaps child order to show the other face, then
        // turns it on to 180°, taking 0.1 s for each half.
        uTools.uTweenRotation.Begin(card, startPos, middlePos, 0.1f, 0f);
        yield return new WaitForSeconds(0.1f);
        card.transform.GetChild(0).SetSiblingIndex(1);
        uTools.uTweenRotation.Begin(card, middlePos, endPos, 0.1f, 0f);
    }

    IEnumerator OpenCardTurnClose(GameObject unOpens, GameObject unOpenP)
    {
        // The 0.25 s wait leaves the mismatched pair visible before it closes.
        yield return new WaitForSeconds(0.25f);
        //card aniamtion
        uTools.uTweenRotation.Begin(unOpens, endPos, middlePos, 0.1f, 0f);
        uTools.uTweenRotation.Begin(unOpenP, endPos, middlePos, 0.1f, 0f);
        yield return new WaitForSeconds(0.1f);
        // Swaps the faces back while both cards are edge-on at 90°.
        unOpens.transform.GetChild(0).SetSiblingIndex(1);
        unOpenP.transform.GetChild(0).SetSiblingIndex(1);
        uTools.uTweenRotation.Begin(unOpens, middlePos, startPos, 0.1f, 0f);
        uTools.uTweenRotation.Begin(unOpenP, middlePos, startPos, 0.1f, 0f);
    }

    public IEnumerator DestroySuccessCardIEnumerator(GameObject CardOpenN, GameObject CardOpenP)
    {
        // Waits 0.2 s, then plays the match sound and destroys each card's children. Any exception
        // is only logged, and the remaining-card count is recalculated either way.
        yield return new WaitForSeconds(0.2f);

        AudioClipManager.Instance.PlaySound(SOUND_SE_0033);
        try
        {
            foreach (Transform child in CardOpenN.transform)
            {
                Destroy(child.gameObject);
            }

            foreach (Transform child in CardOpenP.transform)
            {
                Destroy(child.gameObject);
            }
        }
        catch (Exception)
        {
           Debug.Log("CardGame Stage Over, all card has been destroy.");
        }
        _cardGameUI.CalReaminCard();

    }

    /*
     * 卡片相同相關函式
     */
    public void CompareSuccess()
    {

        // BingoScore is a byte, so it wraps after 255 matches in one stage.
        UnionSingleStageScoreList.Instance[thisRoundPlayStageNumber].BingoScore++;
        // Adds one to the running bingo total that the timer sends when the game ends.
        CalScore.Instance.clientToTotalBingo++; //最後會加到這小關卡上面
    }

    //創建時產生不重複娃娃ID，用Answer索引取值
    private void GenDollByID()
    {
        // Builds IDs 1–308, removes 114 and 278, then shuffles the remaining 306 IDs.
        for (int i = dollIDRange[0]; i <= dollIDRange[1]; i++)
        {
            dollIDList.Add(i);
        }

        for (int i = 0; i < dollIDException.Length; i++)
        {
            dollIDList.Remove(dollIDException[i]);
        }

        ShuffleList(dollIDList);
    }

    //使得Answer數字隨機對應
    private void ShuffleCard(int cardNumber)
    {
        // Values 0 to cardNumber−1; GiveCardAttr folds them into pair answers.
        for (int i = 0; i < cardNumber; i++)
        {
            cardAnser.Add(i);
        }

        ShuffleList(cardAnser);
    }
    //洗牌演算法
    static void ShuffleList(List<int> list)
    {
        // Fisher–Yates shuffle: walks down from the end and swaps each slot with a random index
        // from 0 to n.
        int n = list.Count;
        while (n > 1)
        {
            n--;
            int k = rng.Next(n + 1);

            int value = list[k];
            list[k] = list[n];
            list[n] = value;
        }
    }

    public void ReduceCardCount()
    {
        // Each match takes away two cards, and every stage starts with an even count, so the
        // equality check in IsRemainCardZero reaches 0 exactly.
        remainCard -= 2;
    }

    public bool IsRemainCardZero()
    {
        return remainCard == 0;
    }

    public void CompleteStage()
    {
        // endPanel is 1-based. Once nowStage reaches the last panel, it stays there and that stage
        // is played again.
        if (this.nowStage < cardGameData.endPanel - 1) //如果以目前關卡小於創建卡遊時 拿到的破關關卡
        {
            this.nowStage++;
        }
        // Moves the score-entry index forward and resets flip parity. It also empties both lists
        // so the next CreateNewStageAttr starts fresh.
        thisRoundPlayStageNumber++;
        firstTimeOpenCard = true;
        cardAnser.Clear();
        dollIDList.Clear();
    }

    public int GetNPCCommantID(int totalBingo)
    {
        // Bands are half-open: D is [ScoreD, ScoreC) and so on up to A. For example, with ScoreC
        // 10 and ScoreB 20, a total of 15 falls in band C and returns a random ID from 1024 to
        // 1029; a total below ScoreD returns 1018.
        if (cardGameData.ScoreD <= totalBingo && totalBingo < cardGameData.ScoreC)
            return rng.Next(scoreCommentD[0], scoreCommentD[1] + 1);

        if (cardGameData.ScoreC <= totalBingo && totalBingo < cardGameData.ScoreB)
            return rng.Next(scoreCommentC[0], scoreCommentC[1] + 1);

        if (cardGameData.ScoreB <= totalBingo && totalBingo < cardGameData.ScoreA)
            return rng.Next(scoreCommentB[0], scoreCommentB[1] + 1);

        if (cardGameData.ScoreA <= totalBingo)
            return rng.Next(scoreCommentA[0], scoreCommentA[1] + 1);

        return SCORECOMMENTDEFAULT;
    }

    public void ReSetPlayCardGameLock()
    {
        CardGameCanGetIn.Instance.playCardGameLock = CardGameCanGetIn.GAME_LOCK_NOT_ENTER;
    }

    /// <summary>
    /// A rank greater than zero counts as a place on the leaderboard.
    /// </summary>
    public bool IsInLeaderBoard(int rank)
    {
        return rank > 0;
    }



}
