/*
 * Binds one cell of a grid-style leaderboard whose first three cells are header slots. Index 0
 * shows the title block, indices 1 and 2 show nothing, and data cells start at index 3. Clicking a
 * data cell opens the personal stage for its card.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeaderBoardGridCallBack2 : MonoBehaviour{

	public LayoutElement Layout;
	[Header("上排四個按鈕&標題")]
	public GameObject TitleObj;
	[Header("排行榜")]
	public GameObject LeaderObj;
	public Button LeaderBtn;
	public RawImage Pic;
	public Text Name;
	public Text SongName;
	public Text Area;
	public Text Count;

	private R_LeaderBoard r_leaderBoard;
	private LeaderData leaderData;
	private int Index;
    private LeaderBoard _leaderBoard;

    void Awake()
    {
		LeaderBtn.onClick.AddListener(BoardClick);     
	}

	void ScrollCellIndex(int idx){
		Index = idx;
        _leaderBoard = LeaderBoard.Instance;
		// Data cells are offset by three, so idx 5 shows LeaderList[2].
		if (idx < 3) {
			TitleObj.SetActive (idx == 0);
			LeaderObj.SetActive(false);
		} else {
			TitleObj.SetActive(false);
			LeaderObj.SetActive (true);
			r_leaderBoard = _leaderBoard.TargetBoard;
			leaderData = _leaderBoard.LeaderList [Index - 3];
			Pic.LoadPersonalImage (leaderData.CardID, leaderData.FBID);
			Name.text = leaderData.Name;
			SongName.text = leaderData.SongName;
			Area.text = string.Format ("地區:{0}", CStr.CityName [leaderData.Area]);
			// Uses the same ValueKind mapping as the table row but without the ValueTitle prefix;
			// other kinds leave Count unchanged.
			switch (r_leaderBoard.ValueKind) {
			case 1:
				Count.text = leaderData.VoteCount.ToString ();
				break;
			case 2:
				Count.text = leaderData.CharmCount.ToString ();
				break;
			case 3:
				Count.text = leaderData.DonateCount.ToString ();
				break;
			case 4:
				Count.text = leaderData.ViewCount.ToString ();
				break;
			}
		}
	}

	void BoardClick(){
		PersonalStage.Instance.OpenPersonalStage (leaderData.CardID, 0ul);
		AudioClipManager.Instance.PlaySound (1);
	}
}
