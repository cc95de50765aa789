/*
 * Lazily creates one shared instance that holds the latest recommendation list and the RecommendUI
 * handle. OpenUI fetches the UI from UIStation only when no handle is held, and CloseUI hides the
 * UI and drops the handle. UpdateRecommendList swaps in a new list and redraws only when the UI
 * exists and reports IsReady.
 */
using System.Collections.Generic;

/// <summary>
/// 推薦榜的控制，畫面為 RecommendUI
/// </summary>
public class Recommend
{
    private static Recommend _instant;
    private RecommendUI _UI;
    List<RecommendData> recommendList = new List<RecommendData>();

    public static Recommend Instant
    {
        get
        {
            if (_instant == null)
            {
                _instant = new Recommend();
            }
            return _instant;
        }
    }

    public void OpenUI()
    {
        if (!_UI)
        {
            _UI = UIStation.Class<RecommendUI>();
        }
        _UI.Show();
    }

    public void CloseUI()
    {
        if (_UI)
        {
            _UI.Hide();
        }
        _UI = null;
    }

    public List<RecommendData> RecommendList
    {
        get { return recommendList; }
    }

    /// <summary>
    /// 收到推薦榜單後刷新畫面
    /// </summary>
    public void UpdateRecommendList(List<RecommendData> list)
    {
        // The caller's list is stored by reference, so later edits to it show through
        // RecommendList.
        recommendList = list;
        if (_UI && _UI.IsReady)
        {
            _UI.RefreshView();
        }
    }
}
