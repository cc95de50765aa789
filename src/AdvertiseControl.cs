/*
 * Finds the first ad-table row whose display condition matches and whose platform is Android, and
 * stores it in Data. It then shows ADUI, fetching that screen on first use. The go and back
 * buttons read the stored row, open its URL if there is one, hide the screen and restore the big
 * map's display order.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 廣告頁的控制，畫面為 ADUI
/// </summary>
public class AdvertiseControl
{
    private ADUI _UI;
    public R_AD Data;           //目前顯示的廣告
    public bool IsLoginOpen;    //登入後是否開登入廣告

    // 登入廣告
    public void OpenUI()
    {
        if (IsLoginOpen)
        {
            ConditionOpen(R_AD.Options.OnSwitch);
        }
    }

    // 開啟顯示條件相符的廣告
    public void ConditionOpen(R_AD.Options show)
    {
        List<R_AD> list = TableData.GetList<R_AD>();
        Data = list.Find(ad => ad.Show == show && ad.Platform == R_AD.Options.Android);
        if (Data == null)
        {
            return;
        }
        if (!_UI)
        {
            _UI = UIStation.Class<ADUI>();
        }
        _UI.Show();
    }

    public void GoClick()
    {
        AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
        if (!string.IsNullOrEmpty(Data.Url))
        {
            Application.OpenURL(Data.Url);
        }
        GoBack();
    }

    public void GoBack()
    {
        if (_UI)
        {
            _UI.Hide();
        }
        UIStation.Class<BigMapUI>().ShowOrder();
    }
}
