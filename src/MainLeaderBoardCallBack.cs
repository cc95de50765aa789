/*
 * Leaderboard list cell: ScrollCellIndex paints it for a row index, and its button opens the
 * LeaderBoard UI with a click sound.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class MainLeaderBoardCallBack : MonoBehaviour
{
	public Image BackGround;
	public Text Title;
	public Button Btn;
	int index;
	string sprite1 = "in_bkgd_02";
	string sprite2 = "in_bkgd_03";


	string[] testTitle = {"選手總排行榜", "每週竄升新星", "本週魅力人氣榜", "本週狂熱粉絲榜", "失戀療傷精選"};

	void Awake()
	{
		Btn.onClick.AddListener(ButtonClick);
	}

	/// <summary>
	/// Row 0 gets the in_bkgd_02 background and every other row gets in_bkgd_03; a null reference
	/// logs an error and returns, leaving the fields after it untouched.
	/// </summary>
	void ScrollCellIndex(int idx)
	{
		index = idx;
		if (BackGround == null)
		{
			CommonFunction.DebugError("找不到BackGround");
			return;
		}
		if (idx == 0)
		{
			BackGround.LoadSprite(sprite1);
		}
		else
		{
			BackGround.LoadSprite(sprite2);
		}

		if (Title == null)
		{
			CommonFunction.DebugError("找不到Title");
			return;
		}
		// testTitle has five entries, so only indices 0 to 4 are valid here.
		Title.text = testTitle[index];

		if (Btn == null)
		{
			CommonFunction.DebugError("找不到Btn");
			return;
		}
	}

	void ButtonClick()
	{
        Debug.Log("More按鈕 ID:" + index);
        LeaderBoard.Instance.OpenUI();
        AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
    }
}
