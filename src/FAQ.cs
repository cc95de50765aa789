/*
 * Groups FAQ rows by category into R_FAQ.Descriptions, which is built on the first open. It also
 * tracks the selected category and the page of categories that holds it.
 */
using UnityEngine;
using System.Collections.Generic;

public class FAQ
{
    /// <summary>
    /// Each inner array is one page of categories; finding the selected category in a page selects
    /// that page.
    /// </summary>
    private byte[][] _categories = new byte[3][]
    {
        new byte[]{ 1, 2, 3 },
        new byte[]{ 4, 5, 6 },
        new byte[]{ 103, 0, 0 }
    };

    private DescriptionUI _UI = null;

    private byte _category;

    public static void InitData()
    {
        // Rows are bucketed by Category into 20 lists, so each Category must lie from 0 to 19.
        // Empty buckets become empty arrays.
        byte c = 20;
        List<R_FAQ>[] info = new List<R_FAQ>[c];
        for (int cou = 0; cou < info.Length; ++cou)
            info[cou] = new List<R_FAQ>();
        R_FAQ desc = null;
        List<R_FAQ> list = TableData.GetList<R_FAQ>();
        for (int i = 0; i < list.Count; ++i)
        {
            desc = list[i];
            info[desc.Category].Add(desc);
        }

        R_FAQ[][] NewInfo = new R_FAQ[info.Length][];
        NewInfo[0] = null;
        for (int k = 0; k < info.Length; ++k)
            NewInfo[k] = info[k].ToArray();
    
        R_FAQ.Descriptions = NewInfo;
    }

    public byte Category
    {
        get { return _category; }
        set { _category = value; }
    }

    /// <summary>
    /// Returns the first page that holds the selected category, and the category's position in it.
    /// For category 5 that is {4, 5, 6} at index 1. If no page matches, categories is null and
    /// categoryIndex is -1.
    /// </summary>
    public void GetPageCategories(out byte[] categories, out int categoryIndex)
    {
        categories = null;
        categoryIndex = 0;
        for (int i = 0; i < _categories.Length; ++i)
        {
            categoryIndex = System.Array.IndexOf(_categories[i], _category);
            if (categoryIndex >= 0)
            {
                categories = _categories[i];
                break;
            }
        }
    }

    void OpenUI(byte category)
    {
        _category = category;
        if (R_FAQ.Descriptions == null)
            InitData();
        if (_UI == null)
            _UI = UIStation.Class<DescriptionUI>();
        _UI.Show();
    }

    public void OpenUI(FAQ_Categories category)
    {
        OpenUI((byte)category);
    }
}
