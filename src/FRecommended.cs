/*
 * Holds fan lists and a UI mode behind a single shared instance that Instance creates on first
 * access. Each Open*UI method sets _UIType first and then shows the UI, so the mode is in place
 * when the UI appears. OpenUI fetches the UI from UIStation only when no reference is held.
 * CloseUI hides the UI and drops the reference, so the next open fetches it again. The list
 * properties return the stored lists themselves, so changes callers make to them are shared.
 */
using UnityEngine;
using System.Collections.Generic;

public class FRecommended
{
    public enum UIType
    {
        Search,
        Recommend,
        Track,
    }
    private static FRecommended _instance;
    private FRecommendedUI _UI;
    public UIType _UIType = UIType.Recommend;
    private FansItem searchItem;
    List<FansItem> recommendList = new List<FansItem>();
    List<FansItem> trackList = new List<FansItem>();
    List<FansItem> friendList = new List<FansItem>();

    public FRecommended()
    {
        
    }
    public static FRecommended Instance
    {
        get
        {
            if (_instance == null)
                _instance = new FRecommended();
            return _instance;
        }
    }

    public void OpenUI()
    {
        // This test fails when _UI is null, so a fresh UI is fetched.
        if (!_UI)
            _UI = UIStation.Class<FRecommendedUI>();
        _UI.Show();
    }
    public void CloseUI()
    {
        if (_UI)
            _UI.Hide();
        // Cleared even when _UI was already null.
        _UI = null;
    }

    public void OpenRecommendUI()
    {
        _UIType = UIType.Recommend;
        this.OpenUI();
    }

    public void OpenTrackUI()
    {
        _UIType = UIType.Track;
        this.OpenUI();
    }

    public void OpenSearchUI()
    {
        _UIType = UIType.Search;
        this.OpenUI();
    }


    public List<FansItem> RecommendList
    {
        get {
            return recommendList;
        }
    }

    public List<FansItem> TrackList
    {
        get {
            return trackList;
        }
    }

    public FansItem SearchItem
    {
        get { return searchItem; }
    }

    public List<FansItem> FriendList
    {
        get { return friendList; }
        private set { friendList = value; }
    }
}
