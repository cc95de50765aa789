/*
 * Holds one bet option's scene references, plus an optional effect clone that Update_ChoiceEffect
 * switches on or off. Until InitOnce runs, there is no clone and the toggle does nothing.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

[Serializable]
public class FinalsBetChoice
{
    //======================Scene========================
    public GameObject ic_GameObject; // 本体

    public Button ic_Button; // 按下自己會改變狀態的按鈕

    public Text ic_Text;

    public RectTransform ic_WaterRt;

    public Image ic_Water; // 投注額度

    public Text ic_SingleInvestPoints; // 本次投注額度文字

    public Text ic_TotalInvestPoints; // 當前所有投注額度文字

    //======================Prefab=======================
    public GameObject EU_056; // 有押分數時的熊圖

    //======================Other========================
    private GameObject _eu_056;

    public void InitOnce()
    {
        if (EU_056)
        {
            // The clone is first parented to the button without keeping its world position, which
            // places it at the button. It is then moved under the root with its world position
            // kept, so it stays there.
            _eu_056 = UnityEngine.Object.Instantiate(EU_056);
            _eu_056.transform.SetParent(ic_Button.transform, false);
            _eu_056.transform.SetParent(ic_GameObject.transform, true);
            _eu_056.SetActive(false);
        }
    }

    public void Update_ChoiceEffect(bool active)
    {
        if (_eu_056)
        {
            _eu_056.SetActive(active);
        }
    }
}
