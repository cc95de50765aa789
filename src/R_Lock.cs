/*
 * Tests text against the banned-word rows held by TableData, in list order, and returns at the
 * first row whose Word occurs in it. string.Contains makes the match ordinal and case-sensitive.
 */
using System.Collections.Generic;

/// <summary>
/// 禁用字表
/// </summary>
public class R_Lock
{
    public ushort ID;
    public string Word;

    /// <summary>
    /// 文字中含有任何一個禁用字時傳回 true
    /// </summary>
    public static bool IsContains(string str)
    {
        List<R_Lock> list = TableData.GetList<R_Lock>();
        for (int i = 0; i < list.Count; i++)
        {
            if (str.Contains(list[i].Word))
            {
                return true;
            }
        }
        return false;
    }
}
