/*
 * Each row type T gets its own static cache through the nested generic class, so tables never
 * share storage. Before SetTable runs, a type's list and dictionary are empty. The getters return
 * the live objects, so edits made through them change the cache.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 表格資料快取：每種表格一份依檔案順序的列表，以及以編號為鍵的對照表
/// </summary>
public static class TableData
{
    private static class Table<T>
    {
        public static List<T> List = new List<T>();
        public static Dictionary<int, T> Rows = new Dictionary<int, T>();
    }

    /// <summary>
    /// 換掉 T 的整份資料；編號重複時以後面的資料為準
    /// </summary>
    public static void SetTable<T>(T[] rows, Func<T, int> key)
    {
        Table<T>.List = new List<T>(rows);
        Table<T>.Rows = new Dictionary<int, T>();
        foreach (T row in rows)
        {
            // The indexer overwrites, so keys 3, 5, 3 leave two dictionary entries, with the last
            // key-3 row kept, while List holds all three.
            Table<T>.Rows[key(row)] = row;
        }
    }

    /// <summary>
    /// 找不到時傳回 null
    /// </summary>
    public static T GetData<T>(int id)
    {
        T data;
        Table<T>.Rows.TryGetValue(id, out data);
        return data;
    }

    public static bool GetData<T>(int id, out T data)
    {
        return Table<T>.Rows.TryGetValue(id, out data);
    }

    public static List<T> GetList<T>()
    {
        return Table<T>.List;
    }

    public static Dictionary<int, T> GetTable<T>()
    {
        return Table<T>.Rows;
    }
}
