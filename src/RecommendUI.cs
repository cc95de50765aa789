/*
 * Controls the recommendation screen. Create wires the back button, places the leaderboard UI at
 * this screen's depth, registers OnShowForm and sends the view-recommend-list request. OnShowForm
 * binds to the Recommend singleton and sets the title, and RefreshView sizes the looping list to
 * RecommendList and refills it from the top.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class RecommendUI : UIController {

    private RecommendView _view;

    private const int Message_301 = 301;
    private const int Message_302 = 302;
    private const int Message_303 = 303;

    private Recommend _recommend;

    protected override void Create()
    {
        _view = PrefabObject.GetComponent<RecommendView>();
        // The back button and OnBackPressed do the same work: they close the recommendation and
        // leaderboard UIs and play the click sound.
        _view.BackBtn.onClick.AddListener(() => {
            Recommend.Instant.CloseUI();
            LeaderBoard.Instance.CloseUI();
            AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
        });
        UIStation.Class<LeaderBoardUI>().transform.position = new Vector3(0, 0, PrefabObject.transform.position.z);
        EventHandler.OnShowForm = OnShowForm;
        PlayerControl.CurrentControl.Send_ViewRecommendList();
    }

    protected override void OnBackPressed()
    {
        Recommend.Instant.CloseUI();
        LeaderBoard.Instance.CloseUI();
        AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
    }

    private void OnShowForm()
    {
        _recommend = Recommend.Instant;
        _view.UI_Title.text = R_String.Get(Message_301);
    }

    public void RefreshView()
    {
        _view.VerticalScrollRect.totalCount = _recommend.RecommendList.Count;
        _view.VerticalScrollRect.RefillCells(0);
    }

    public UnityEngine.UI.RawImage[] DefauleHeadIcon { get { return _view.HeadIcon; } }
}
