/*
 * Lazily creates one shared holder for the recruit list and a selected index. SelectIdx starts at
 * 0 and is not tied to Items, so callers keep it in range.
 */
using System.Collections.Generic;

/// <summary>
/// 招募名單與目前選取的項目
/// </summary>
public class RecruitManager
{
    private static RecruitManager _instance;
    public List<RecruitData> Items = new List<RecruitData>();
    public int SelectIdx;

    public static RecruitManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new RecruitManager();
            }
            return _instance;
        }
    }
}
