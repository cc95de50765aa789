/*
 * A lazily created singleton that reads each data table from a .dat file and registers it in
 * TableData, together with a function that picks each row's key. Load calls LoadTable for every
 * record type in a fixed order. It sets IsFinished to true only after the last table is loaded. If
 * any file is missing or fails to parse, the exception propagates, IsFinished stays false and the
 * remaining tables are never loaded. Load must therefore run only after the table files are
 * already on disk.
 */
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// 讀取 FileUpdate 下載到 persistentDataPath/dat/ 的表格檔（檔名為 表格名稱.dat），填入 TableData。
/// 每張表以第一個欄位為編號。
/// </summary>
public class GameTableLoader
{
    private static GameTableLoader _instance;

    public static GameTableLoader Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameTableLoader();
            }

            return _instance;
        }
    }

    /// <summary>
    /// This is false while Load is running or after Load has thrown; it is true once every table
    /// has been set.
    /// </summary>
    public bool IsFinished { get; private set; }

    public void Load()
    {
        IsFinished = false;
        // Each lambda picks the key column for its type, and the name differs between types (ID,
        // Idx, Id, No, Index, Lv).
        LoadTable<R_AD>(r => r.ID);
        LoadTable<R_admission>(r => r.Idx);
        LoadTable<R_Announcement>(r => r.Id);
        LoadTable<R_BarMission>(r => r.No);
        LoadTable<R_Bulletin>(r => r.ID);
        LoadTable<R_CardGame>(r => r.ID);
        LoadTable<R_Condition>(r => r.No);
        LoadTable<R_Doll>(r => r.ID);
        LoadTable<R_DollAchieve>(r => r.ID);
        LoadTable<R_FAQ>(r => r.ID);
        LoadTable<R_FBFeed>(r => r.ID);
        LoadTable<R_Gacha>(r => r.No);
        LoadTable<R_GachaContent>(r => r.No);
        LoadTable<R_GameInfomation>(r => r.Index);
        LoadTable<R_Gift>(r => r.Index);
        LoadTable<R_Item>(r => r.ID);
        LoadTable<R_LeaderBoard>(r => r.No);
        LoadTable<R_LIVEname>(r => r.ID);
        LoadTable<R_Lock>(r => r.ID);
        LoadTable<R_Lv>(r => r.Lv);
        LoadTable<R_MailMsg>(r => r.ID);
        LoadTable<R_Marquee>(r => r.ID);
        LoadTable<R_MatchAD>(r => r.ID);
        LoadTable<R_Message>(r => r.ID);
        LoadTable<R_Push>(r => r.ID);
        LoadTable<R_QA>(r => r.No);
        LoadTable<R_RouletteData>(r => r.Index);
        LoadTable<R_ShopItem>(r => r.ID);
        LoadTable<R_Sound>(r => r.ID);
        LoadTable<R_String>(r => r.ID);
        LoadTable<R_Time>(r => r.ID);
        LoadTable<R_Title>(r => r.ID);
        LoadTable<R_VideoAD>(r => r.Id);
        IsFinished = true;
    }

    private static void LoadTable<T>(Func<T, int> key)
    {
        // For example, R_Item resolves to persistentDataPath/DIR_DAT/R_Item.dat, so the file name
        // must match the record class name exactly.
        string path = Path.Combine(Application.persistentDataPath, GlobalPath.DIR_DAT, typeof(T).Name + ".dat");
        // File.ReadAllBytes throws when the file does not exist, which stops Load at this table.
        TableData.SetTable(TableDataReader.Load<T>(File.ReadAllBytes(path)), key);
    }
}
