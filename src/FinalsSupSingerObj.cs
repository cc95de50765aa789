/*
 * Drives one entry of the finals support list. A cell shows a singer's avatar, name, formatted
 * score and rank badge, while a row object without its own avatar passes its index on to three
 * child cells. Taps and held presses add support units through SingerGrowSup, which checks the
 * gold or diamond balance, batches units in count and sendSupCount, and restarts a one-second idle
 * timer in FixedUpdate. When that timer runs out, the press ends or the target changes, SendResult
 * hands the batch to ClearIcon, which sends the gift and raises the local score. The payment kind
 * lives in FinalsControl, and tmpkind holds the kind to restore after a batch is sent.
 */
using System.Collections;
using System.Collections.Generic;
using uTools;
using UnityEngine;
using UnityEngine.UI;

public class FinalsSupSingerObj : MonoBehaviour
{
    [Header("自己")]
    public RawImage ic_Head;
    public Text ic_NickName;
    public Text ic_Score;
    public Text ic_Rank;
    public Button ic_Head_Button;
    public GameObject eu_058;
    public GameObject eu_062;

    public GameObject UP_Score;
    public Text Text_UP_Score;

    public Image Rank_Image;
    /// <summary>
    /// Badge sprite names indexed by rank; only ranks 1 to 3 are looked up, so entry 0 is not
    /// reached from ScrollCellIndex.
    /// </summary>
    string[] Rank_Icon = { "com_bk_133", "com_bk_130", "com_bk_131", "com_bk_132" };

    [Header("存放格")]
    public FinalsSupSingerObj ic_Cell_1;
    public FinalsSupSingerObj ic_Cell_2;
    public FinalsSupSingerObj ic_Cell_3;

    /// <summary>
    /// Item index of the singer the pending batch belongs to; -1 until the first unit is added.
    /// </summary>
    int index = -1;
    /// <summary>
    /// Seconds without a new unit before FixedUpdate sends the pending batch.
    /// </summary>
    float CountDownTime = 1f;
    List<SupSingerData> _items;

    int _idx;
    int Message_533 = 533;
    int Message_532 = 532;
    /// <summary>
    /// count and sendSupCount grow together by 1, or by 10 in rapid mode, and are zeroed together
    /// in SendResult; count blocks new units once it reaches 200.
    /// </summary>
    byte count = 0;
    /// <summary>
    /// Payment kind written back to FinalsControl.Instance.SupCostkind after the current batch is
    /// sent; it becomes 1 once gold runs short or diamond mode is in use.
    /// </summary>
    byte tmpkind = 0;
    byte sendSupCount = 0;
    float dTime;
    bool IsCountDown;
    /// <summary>
    /// Cleared while a balance dialog is open, so no units are added until the dialog's callback
    /// sets it again.
    /// </summary>
    bool ClickYes = true;
    bool isUp;

    /// <summary>
    /// Seconds between units added by a held press.
    /// </summary>
    float delay = .2f;
    float lastIsDownTime;
    public int Idx
    {
        get { return _idx; }
    }

    R_Gift GoldSupData;
    R_Gift DiamondSupData;

    /// <summary>
    /// Binds this object to an index. For a row, index 2 gives cells 6, 7 and 8, so with seven
    /// singers there are (7 + 2) / 3 = 3 rows and cells 7 and 8 hide themselves.
    /// </summary>
    public void ScrollCellIndex(int idx)
    {
        name = "Cell " + idx;
        _idx = idx;
        if (!ic_Head)
        {
            int point = idx * 3;
            if (ic_Cell_1)
                ic_Cell_1.ScrollCellIndex(point);
            if (ic_Cell_2)
                ic_Cell_2.ScrollCellIndex(point + 1);
            if (ic_Cell_3)
                ic_Cell_3.ScrollCellIndex(point + 2);

        }
        else
        {
            // The singer list and cost settings are fetched on the first bind, or again while the
            // list is empty.
            if (_items == null || _items.Count == 0)
            {
                SetInt();
                _items = CommonObject<FinalsControl>.Object.SingerList;
            }

            // Cells past the end of the list are hidden, which covers a partly filled last row.
            if (idx >= _items.Count)
            {
                gameObject.SetActive(false);
                return;
            }

            gameObject.SetActive(true);
            SupSingerData data = _items[idx];
            ic_Head.LoadPersonalImage(data.CardID, data.FBID);
            ic_NickName.text = data.NickName;
            // Scores of 10000 and up get 萬 inserted before the last four digits, so 123456 becomes
            // 12萬3456, followed by the 分貝 suffix.
            ic_Score.text = data.Score < 10000
                ? data.Score + "分貝"
                : (data.Score.ToString()).Insert(data.Score.ToString().Length - 4, "萬") + "分貝";
            ic_Rank.text = data.Rank.ToString();

            if (data.Rank > 0 && data.Rank < 4)
            {
                Rank_Image.LoadSprite(Rank_Icon[data.Rank]);
            }
            Rank_Image.gameObject.SetActive(data.Rank > 0 && data.Rank < 4);
        }
    }

    void SetInt()
    {
        ClickYes = true;
        tmpkind = FinalsControl.Instance.SupCostkind;
        GoldSupData = TableData.GetData<R_Gift>(5);
        DiamondSupData = TableData.GetData<R_Gift>(114);
        eu_058.SetActive(false);
        eu_062.SetActive(false);
    }

    void ClickOn()
    {
        // A tap flushes any pending batch, adds one unit and, if that unit was accepted, plays the
        // effect and sends it at once, so taps are not batched.
        if (sendSupCount > 0)
            SendResult();

        SingerGrowSup(_idx);
        if (sendSupCount > 0)
        {
            StartCoroutine(ShowUp_Light());
            SendResult();

        }

    }
    /// <summary>
    /// Ends a held press: flushes any pending batch, stops the grow loop through isUp and hides
    /// both effects.
    /// </summary>
    void isOnUp()
    {
        if (sendSupCount > 0)
            SendResult();

        isUp = true;
        eu_058.SetActive(false);
        eu_062.SetActive(false);
    }

    /// <summary>
    /// Starts a held press; grow adds one unit every delay seconds until isOnUp sets isUp.
    /// </summary>
    void LongPress()
    {
        isUp = false;
        lastIsDownTime = Time.time;
        StartCoroutine(grow(_idx));

        // Normal mode shows eu_058 and rapid mode shows eu_062.
        eu_058.SetActive(FinalsControl.Instance.SupRapid ? false : true);
        eu_062.SetActive(FinalsControl.Instance.SupRapid ? true : false);
    }

    /// <summary>
    /// The argument is the item index passed on to SingerGrowSup, not a multiplier.
    /// </summary>
    IEnumerator grow(int multiple)
    {
        while (true)
        {
            if (isUp)
                break;

            if (Time.time - lastIsDownTime > delay)
            {
                lastIsDownTime = Time.time;
                SingerGrowSup(multiple);
            }
            yield return null;
        }
    }

    /// <summary>
    /// Each new unit resets dTime, so the batch is sent only after CountDownTime passes with no
    /// unit added.
    /// </summary>
    void FixedUpdate()
    {
        if (!IsCountDown)
            return;

        dTime += Time.fixedDeltaTime;
        if (dTime >= CountDownTime)
        {
            SendResult();
            return;
        }
    }

    IEnumerator ShowUp_Light()
    {
        // Rapid mode shows +1000 with sound 29; normal mode shows +100 with sound 28.
        Text_UP_Score.text = FinalsControl.Instance.SupRapid ? "+1000" : "+100";
        eu_058.SetActive(FinalsControl.Instance.SupRapid ? false : true);
        eu_062.SetActive(FinalsControl.Instance.SupRapid ? true : false);
        int audioID = FinalsControl.Instance.SupRapid ? 29 : 28;
        AudioClipManager.Instance.PlaySound(audioID);
        yield return new WaitForSeconds(1);


        // The UP_Score template is cloned in its place with its layout copied, then hidden; the
        // clone rises 90 units over half a second and is destroyed as the tween ends.
        GameObject go = Instantiate(UP_Score);
        go.SetActive(true);
        go.transform.SetParent(UP_Score.gameObject.transform.parent);
        go.transform.localPosition = UP_Score.gameObject.transform.localPosition;
        go.transform.localScale = UP_Score.gameObject.transform.localScale;
        go.transform.GetComponent<RectTransform>().sizeDelta = UP_Score.gameObject.transform.GetComponent<RectTransform>().sizeDelta;
        go.transform.SetSiblingIndex(UP_Score.gameObject.transform.GetSiblingIndex());
        UP_Score.gameObject.SetActive(false);

        uTweenPosition TP = uTweenPosition.Begin(go, Vector3.zero, new Vector3(0, 90, 0), 1, 0);

        TP.duration = .5f;
        TP.PlayForward();

        Destroy(go, 0.5f);
        // Effects are hidden here only if the press has ended by now; a held press keeps them
        // showing.
        if (isUp)
        {
            yield return new WaitForSeconds(.5f);
            eu_058.SetActive(false);
            eu_062.SetActive(false);
        }
    }

    /// <summary>
    /// Checks run in order: the 200-unit cap, an open dialog, then the balance. A unit for a
    /// different singer first sends the old singer's batch, so one batch targets a single index.
    /// </summary>
    void SingerGrowSup(int idx)
    {
        if (count >= 200)
            return;

        if (!ClickYes)
            return;

        if (!CheckSupKind())
            return;

        if (index != idx)
        {
            if (sendSupCount > 0)
                SendResult();

            index = idx;
        }

        if (!isUp)
            StartCoroutine(ShowUp_Light());

        if (FinalsControl.Instance.SupRapid)
        {
            count += 10;
            sendSupCount += 10;
        }
        else
        {
            count++;
            sendSupCount++;
        }
        // Restarts the idle timer watched by FixedUpdate.
        dTime = 0f;
        IsCountDown = true;
    }


    bool CheckSupKind()
    {
        if (FinalsControl.Instance.SupCostkind == 0)
        {
            // Cost covers pending units plus the ones about to be added: with Amount 5, three
            // pending and normal mode, 5 × (3 + 1) = 20 gold is needed.
            ulong totalPoint = (ulong)(FinalsControl.Instance.SupRapid ? (GoldSupData.Amount * (sendSupCount + 10)) : (GoldSupData.Amount * (sendSupCount + 1)));
            if (PlayerControl.CurrentControl.PlayerData.Gold < totalPoint)
            {
                // A gold shortfall moves payment to diamonds. A pending batch is sent first while
                // SupCostkind is still 0, so it is charged in gold and ClearIcon then applies
                // tmpkind; with nothing pending, the kind is switched directly.
                tmpkind = 1;
                if (sendSupCount != 0)
                    SendResult();
                else
                    FinalsControl.Instance.SupCostkind = 1;

                CommonObject<FinalsControl>.Object.SetSupCost();
                ClickYes = false;
                MessageDialog.Show((ushort)Message_532, () =>
                {
                    ClickYes = true;
                });
                return false;
            }
        }
        else
        {
            // Any nonzero kind is treated as diamond mode and set to 1.
            tmpkind = 1;
            FinalsControl.Instance.SupCostkind = 1;
            ulong totalPoint = (ulong)(FinalsControl.Instance.SupRapid ? (DiamondSupData.Amount * (sendSupCount + 10)) : (DiamondSupData.Amount * (sendSupCount + 1)));
            if (PlayerControl.CurrentControl.PlayerData.Diamond < totalPoint)
            {
                // On a diamond shortfall, the dialog's callback reopens clicks and opens the
                // store, and the pending batch is sent.
                ClickYes = false;
                MessageDialog.Show((ushort)Message_533, null, () =>
                {
                    ClickYes = true;
                    CommonObject<FinalsControl>.Object.OpenStoreUI();
                });
                SendResult();
                return false;
            }
        }
        return true;
    }
    void SendResult()
    {
        // With nothing pending, only the saved payment kind is applied.
        dTime = 0f;
        IsCountDown = false;
        if (sendSupCount == 0)
        {
            FinalsControl.Instance.SupCostkind = tmpkind;
            return;
        }
        // StartCoroutine runs ClearIcon up to its first yield before returning, so the gift call
        // reads sendSupCount before the next lines zero it.
        StartCoroutine(ClearIcon(index, count));
        sendSupCount = 0;
        count = 0;
    }

    IEnumerator ClearIcon(int idx, byte num)
    {
        if (FinalsControl.Instance.SupCostkind == 0)
        {

            // A gold batch sends sendSupCount gifts to the singer's CardID, restores the saved
            // kind only after that send, and raises the local score by Charm × units × 100.
            PlayerControl.CurrentControl.Send_GiftToStage(GoldSupData.Index, sendSupCount, CommonObject<FinalsControl>.Object.SingerList[idx].CardID);
            FinalsControl.Instance.SupCostkind = tmpkind;
            CommonObject<FinalsControl>.Object.SingerList[idx].Score += (uint)(GoldSupData.Charm * num) * 100;
            uint nowScore = CommonObject<FinalsControl>.Object.SingerList[idx].Score;
            ic_Score.text = nowScore < 10000
                ? nowScore + "分貝"
                : (nowScore.ToString()).Insert(nowScore.ToString().Length - 4, "萬") + "分貝";
        }

        else
        {
            PlayerControl.CurrentControl.Send_GiftToStage(DiamondSupData.Index, sendSupCount, CommonObject<FinalsControl>.Object.SingerList[idx].CardID);
            CommonObject<FinalsControl>.Object.SingerList[idx].Score += (uint)(DiamondSupData.Charm * num) * 100;
            uint nowScore = CommonObject<FinalsControl>.Object.SingerList[idx].Score;
            ic_Score.text = nowScore < 10000
                ? nowScore + "分貝"
                : (nowScore.ToString()).Insert(nowScore.ToString().Length - 4, "萬") + "分貝";
        }

        // Waits 0.01 seconds per unit before the coroutine ends.
        while (num > 0)
        {
            num--;
            yield return new WaitForSeconds(.01f);
        }
    }
}
