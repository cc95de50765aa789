/*
 * Fills one cell of the stage list from the card game table with the stage's name, time, doll
 * image and entry cost, and starts that stage when its button is tapped.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class StageAttr : MonoBehaviour
{
    public Text stageName;
    public Text challengeTime;
    public Image dollImage;
    public Text enterCose;
    public Button enterStage;

    public GameObject DimImage;
    private R_CardGame stageData;
    int stageNumber;

    private void InitData(int idx)
    {
        // Table rows are 1-based, so cell index 0 reads stage 1.
        stageNumber = idx + 1;
        stageData = TableData.GetData<R_CardGame>(stageNumber);
    }
    public void ScrollCellIndex(int idx)
    {
        InitData(idx);
        stageName.text = stageData.StageName;
        CheckCostFreeOrDimImg();
        //time
        TimeSpan timeSpan = new TimeSpan(0, 0, stageData.StageTime);
        // TotalSeconds of a seconds-only span is the same number, so a StageTime of 90 shows as
        // 90, not as minutes.
        challengeTime.text = "挑戰時間：" + string.Format("{0}秒", timeSpan.TotalSeconds);
        dollImage.LoadSprite(stageData.StageRoll);
        enterStage.onClick.RemoveAllListeners();
        enterStage.onClick.AddListener(() => 
        {
            CardGameCanGetIn.Instance.cardGameIdWantCostDimand = stageData.Cost;
            StageTrigger.Instance.ChooseStage(stageNumber);
        });
    }

    private void CheckCostFreeOrDimImg()
    {
        // The sign id comes from stage 1's row for every cell. Under 2 signs, the cell shows the
        // free label and hides the dim image; otherwise it shows this stage's cost.
        int DaySignID = TableData.GetData<R_CardGame>(1).DaySignID;
        if (PlayerControl.CurrentControl.PlayerData.StaticSignCount.GetCount(DaySignID) < 2)
        {
            DimImage.SetActive(false);
            enterCose.text = "免費";
        }
        else
        {
            DimImage.SetActive(true);
            enterCose.text = stageData.Cost.ToString();
        }
    }
}
