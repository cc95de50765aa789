/*
 * Title rows are read through TableData. GetImage shifts a one-based title number onto the
 * zero-based key. Meili_GetDetail scans rows in list order, keeps the last row whose Meili the
 * charm reaches, and stops at the first row above it.
 */
using System.Collections.Generic;

/// <summary>
/// 稱號與魅力等級表
/// </summary>
public class R_Title
{
    public ushort ID;
    public uint Meili;
    public string Image;
    public byte Star;

    /// <summary>
    /// 編號從 0 開始
    /// </summary>
    public static R_Title GetData(ushort id)
    {
        return TableData.GetData<R_Title>(id);
    }

    /// <summary>
    /// 稱號編號從 1 開始，表格從 0 開始
    /// </summary>
    public static string GetImage(ushort titleID)
    {
        return GetData((ushort)(titleID - 1)).Image;
    }

    /// <summary>
    /// 依魅力取得星數、魅力等級、等級圖檔與升到下一階還需的魅力（已是最高階時為 0）。
    /// 表格依 Meili 由小到大排列，星數回到 1 時等級加 1；魅力未達第一階時等級與星數為 0。
    /// </summary>
    public static void Meili_GetDetail(uint meili, out byte star, out int lv, out string spriteName, out uint needMeili)
    {
        List<R_Title> list = TableData.GetList<R_Title>();
        star = 0;
        lv = 0;
        spriteName = null;
        needMeili = 0;
        for (int i = 0; i < list.Count; i++)
        {
            // Example: rows with Meili 0, 10, 20 and Star 1, 2, 1, given meili 15, end with lv 1,
            // star 2 and needMeili 5.
            if (list[i].Meili > meili)
            {
                needMeili = list[i].Meili - meili;
                break;
            }
            if (list[i].Star == 1)
            {
                lv++;
            }
            star = list[i].Star;
            spriteName = list[i].Image;
        }
    }
}
