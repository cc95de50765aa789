/*
 * Ranking list cell: ScrollCellIndex fills the picture, name and count from the row index alone,
 * and the button opens the personal stage with a click sound.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class MainLeaderBoardCallBack2 : MonoBehaviour 
{
    public Button Btn;
    public RawImage UserPic;
    public Text UserName;
    public Text Count;
    public Image IconPic;
    public GameObject Content;
	int index;
    uint cardID;
    int picIndex;
	string[] picName = {"Pic001", "Pic002", "Pic003", "Pic004", "Pic005", "Pic006", "Pic007", "Pic008", "Pic009", "Pic010"};

	void Awake()
	{   
	}

	/// <summary>
	/// Fields are filled in order, and a null reference logs an error and returns, so every field
	/// after it keeps its previous content.
	/// </summary>
	void ScrollCellIndex(int idx)
	{

		index = idx;
        if (Content == null)
        {
            CommonFunction.DebugError("找不到Content");
            return;
        }
        if (Btn == null)
        {
            CommonFunction.DebugError("找不到Btn");
            return;
        }
        // Clearing first keeps repeated calls on the same cell from stacking BtnOnClick listeners.
        Btn.onClick.RemoveAllListeners();
        Btn.onClick.AddListener(BtnOnClick);

        if (UserPic == null)
        {
            CommonFunction.DebugError("找不到UserPic");
            return;
        }
        // picName holds ten names, so index must stay within 0 to 9.
        UserPic.LoadSprite(picName[index]);

        if (UserName == null)
        {
            CommonFunction.DebugError("找不到UserName");
            return;
        }
        UserName.text = "名子" + index.ToString();
        if (Count == null)
        {
            CommonFunction.DebugError("找不到Count");
            return;
        }
        Count.text = index.ToString();
        if (IconPic == null)
        {
            CommonFunction.DebugError("找不到IconPic");
            return;
        }
	}

    void BtnOnClick()
    {
        Debug.Log("點擊用戶:" + index);
        // Opens the stage for the current player's own CardID whichever row was clicked; index
        // appears only in the log.
        PersonalStage.Instance.OpenPersonalStage(PlayerControl.CurrentControl.PlayerData.CardID, 0);
        AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
    }
}
