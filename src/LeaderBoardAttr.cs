/*
 * Fills one row of a leaderboard scroll list from the shared UnitAllLeaderBoard data for the stage
 * being viewed, and opens that player's personal stage when the row's button is tapped.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeaderBoardAttr : MonoBehaviour
{
    public Button GoStageBtn;
    public Text rank
        , userID
        , userScore;
    public RawImage userImage;
    public GameObject Background;
    private int currentIndex;
    private CardLeaderBoard record;

    private void Init(int idx)
    {
        currentIndex = UnitAllLeaderBoard.Instance.leaderBoardStageToSee;
        record = UnitAllLeaderBoard.Instance.singleLeaderBoard[currentIndex][idx];
    }

    public void ScrollCellIndex(int idx)
    {
        // Indexes 0 to 2 are the top three that PlayGroundUI shows separately, so those cells
        // destroy themselves. For example, idx 3 shows rank 4 with the background on, and idx 4
        // shows rank 5 with it off.
        if(idx > 2)
        {
            Init(idx);
            rank.text = (idx + 1).ToString();
            userImage.LoadPersonalImage(record.CardID, record.FBNo);
            userID.text = record.NickName;
            userScore.text = record.HighestScore.ToString();
            if(idx%2==0)
            {
                Background.SetActive(false);
            }
            else
            {
                Background.SetActive(true);
            }
            // Earlier listeners are removed on each refill, so a reused cell keeps only
            // the current handler.
            GoStageBtn.onClick.RemoveAllListeners();
            GoStageBtn.onClick.AddListener(() => { PersonalStage.Instance.OpenPersonalStage(record.CardID, 0); });
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
