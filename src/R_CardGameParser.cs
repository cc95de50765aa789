/*
 * Lazily created singleton that reads the R_CardGame table through TableData, caching its row
 * count, taking the day sign ID from row 1, and looking up stage names by ID.
 */
using UnityEngine;

public class R_CardGameParser{

    private int count;
    
    private static R_CardGameParser _instance;
    public R_CardGameParser()
    {
        
    }

    /// <summary>
    /// Returns the main instance of this singleton.
    /// </summary>
    public static R_CardGameParser Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new R_CardGameParser();
            }

            return _instance;
        }
    }

    public int GetCount()
    {
        // A zero count means not yet cached, so an empty table is re-read on each call.
        if (count == 0)
        {
            count = TableData.GetTable<R_CardGame>().Count;
            return count;
        }else
        {
            return count;
        }
    }

    public int GetSignID()
    {
        return TableData.GetData<R_CardGame>(1).DaySignID;
    }

    public int GetSignNumber()
    {
        int id = TableData.GetData<R_CardGame>(1).DaySignID;

        // Subtracts this sign ID's stored count from two, e.g. one recorded sign leaves 1.
        return 2 - PlayerControl.CurrentControl.PlayerData.StaticSignCount.GetCount(id);
    }

    public string GetStageNameByID(int i)
    {
        return TableData.GetData<R_CardGame>(i).StageName;
    }
}
