/*
 * Fills one table-style leaderboard row when ScrollCellIndex is called with a row index, reading
 * that row's LeaderData and the active board from the shared LeaderBoard.Instance. The row shows
 * either a rank icon or a rank number, and a counter chosen by the board's ValueKind. It also
 * shows up to three title stars. On board kind 7, binding a row near the end of the list sends
 * another view request. A click opens either the character UI or the personal stage for the row's
 * card.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeaderBoardGridCallBack : MonoBehaviour{

	public LayoutElement Layout;

	[Header("排行榜")]
	public GameObject LeaderObj;
	public Button LeaderBtn;
	public Image RankIcon;
	public Text Rank;
	public Image PicBg;
	public RawImage Pic;
	public Text Name;
	public Text Area;
	public Text SongName;
	public GameObject Background;
	public Text Count;
	public GameObject NewSongObj;

	private LeaderData leaderData;
	private LeaderBoard _leaderBoard;
	private R_LeaderBoard r_leaderBoard;
	private int Index;
	/// <summary>
	/// Three icon sprite names, looked up with the row index when the row's rank is 3 or better.
	/// </summary>
	private string[] RankIconName = new string[]{"com_bk_033","com_bk_034","com_bk_035"};
	private string noStarPic = "com_star_00";
	public Image[] Star = new Image[3];

	void Awake(){
		LeaderBtn.onClick.AddListener (BoardClick);
	}

	void ScrollCellIndex(int idx){
		_leaderBoard = LeaderBoard.Instance;
		Index = idx;
		leaderData = _leaderBoard.LeaderList [idx];
		NewSongObj.SetActive (leaderData.NewSong);
		r_leaderBoard = _leaderBoard.TargetBoard;
		// Even rows (0, 2, 4…) show the background, which gives alternating row shading.
		Background.SetActive (idx % 2 == 0 );
		RankIcon.gameObject.SetActive (leaderData.Rank <= 3);
		PicBg.gameObject.SetActive(leaderData.Rank <= 3);
		// Board No 2 hides the counter, and the block further down always shows the numeric rank
		// instead of an icon.
		Count.gameObject.SetActive (r_leaderBoard.No != 2);
		if (leaderData.Rank <= 3) {
			RankIcon.gameObject.SetActive (r_leaderBoard.No != 2);
			RankIcon.LoadSprite (RankIconName[idx]);
			Rank.gameObject.SetActive (false);
		} else {
			Rank.text = leaderData.Rank.ToString ();
			Rank.gameObject.SetActive (true);
		}
       
        // This runs after the rank branch so it overrides it: on board No 2 even a rank-1 row
        // shows the text "1".
        if(r_leaderBoard.No == 2)
        {
            Rank.gameObject.SetActive(true);
            Rank.text = leaderData.Rank.ToString();
        }

		// With DontRequireReceiver, nothing happens and no error is raised if no component on
		// Pic's object defines PicRefresh.
		Pic.SendMessage ("PicRefresh",leaderData, SendMessageOptions.DontRequireReceiver);
		Name.text = leaderData.Name;
		Area.text = CStr.CityName [leaderData.Area];
		SongName.text = leaderData.SongName;
		// ValueKind picks which counter follows ValueTitle; any other value leaves Count.text as
		// it was.
		switch (r_leaderBoard.ValueKind) {
		case 1:
			Count.text = r_leaderBoard.ValueTitle + leaderData.VoteCount.ToString ();
			break;
		case 2:
			Count.text = r_leaderBoard.ValueTitle + leaderData.CharmCount.ToString ();
			break;
		case 3:
			Count.text = r_leaderBoard.ValueTitle + leaderData.DonateCount.ToString ();
			break;
		case 4:
			Count.text = r_leaderBoard.ValueTitle + leaderData.ViewCount.ToString ();
			break;
		}

		byte star;
		string path;
		// TitleNo is read as 1-based, so TitleNo 1 looks up title entry 0.
		R_Title rTitle = R_Title.GetData((ushort)(leaderData.TitleNo - 1));
		path = rTitle.Image;
		star = rTitle.Star;
		Star [0].LoadSprite (noStarPic);
		Star [1].LoadSprite (noStarPic);
		Star [2].LoadSprite (noStarPic);
		// All three stars were reset just above, so star 2 fills slots 0 and 1 with the title
		// image and leaves slot 2 on noStarPic.
		if (star >= 1) {
			Star [0].LoadSprite (path);
		}
		if (star >= 2) {
			Star [1].LoadSprite (path);
		}
		if (star >= 3) {
			Star [2].LoadSprite (path);
		}
		// On kind 7 the view request is sent again when the row ten from the end is bound, e.g.
		// index 40 of a 50-entry list.
		if (_leaderBoard.LatestKind == 7
		    && Index == _leaderBoard.LeaderList.Count - 10) {
			_leaderBoard.SendProtocol_ViewBoard(7);
		}
	}

	void BoardClick(){
		// Board No 4 opens the character UI for the card; every other board opens the personal
		// stage with 0 as its second argument.
		if (r_leaderBoard.No == 4) {
			CommonObject<Character>.Object.OpenUI (leaderData.CardID);
		} else {
			PersonalStage.Instance.OpenPersonalStage (leaderData.CardID, 0ul);
		}
		AudioClipManager.Instance.PlaySound (1);
	}
}
