/*
 * Static helpers for logging, bit tests, report mail, the store link and quitting.
 */
using System;
using UnityEngine;

// 共用函式
public class CommonFunction
{
    public static void DebugError(string message)
    {
        Debug.LogError(message);
    }

    // 取得位元值 (bit 0 為最低位)
    public static bool GetBit(byte value, byte bit)
    {
        // Shifts 1 by bit and masks the value. For 5 (binary 101), bit 2 gives 5 & 4 = 4, which is
        // true; bit 1 gives 0, which is false.
        return (value & (1 << bit)) != 0;
    }

    // 以郵件向客服檢舉玩家
    public static void MailInform(uint cardID, string name)
    {
        string subject = Uri.EscapeDataString(string.Format("Report {0} {1}", cardID, name));
        Application.OpenURL("mailto:" + GlobalConst.SERVICE_MAIL + "?subject=" + subject);
    }

    // 開啟商店頁面更新遊戲
    public static void OpenGameStoreUrl()
    {
        Application.OpenURL(GlobalConst.GameURL);
    }

    // 檔案更新後重新啟動：結束遊戲，由玩家重新開啟
    public static void RestartGame()
    {
        Client.Instance.Quit();
    }
}
