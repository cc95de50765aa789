/*
 * Fills one row of the track list and handles its two buttons. A row within EditVideo shows that
 * video's name, review state and timestamp. A later row shows either an open slot or the condition
 * that unlocks it. SetMaster asks for confirmation, then sends the 1-based slot number. ClickEdit
 * checks the player's state and any pending submissions before opening the EditSongUI chooser for
 * that slot.
 */
using UnityEngine;
using UnityEngine.UI;

public class TrackGridCallBack : MonoBehaviour {
	public LayoutElement Layout;
	public GameObject TrackObj;
	public GameObject Track_BG;
	public Text SongName;
	public Button B01;
	public Button B02;
	public Text B01_Text;
	public Text B02_Text;
	public GameObject TimeObj;
	public Text Time;
	public Text Review;
	public Text NeededText;
	public GameObject LockObj;

	VideoData videoData;
	R_Condition r_condition;
	ushort playerLV;
	uint playerCharm;
	int index;

	const int Message_164 = 164;
	const int Message_120 = 120;
	const int Message_122 = 122;
	const int Message_126 = 126;
	const int Message_127 = 127;
	const int Message_152 = 152;
	const int Message_153 = 153;
	const int Message_154 = 154;
	const int Message_155 = 155;
	const int Message_161 = 161;
	const int Message_143 = 143;
	const int Message_156 = 156;

	void Awake()
	{
		B01.onClick.AddListener(SetMaster);
		B02.onClick.AddListener(ClickEdit);
		B01_Text.text = R_String.Get(Message_154);
		B02_Text.text = R_String.Get(Message_155);
		Review.text = R_String.Get (Message_161);
	}

	void ScrollCellIndex(int idx)
	{
		index = idx;
		TrackObj.SetActive (true);
		// Every row gets the same height and is made visible; even indices show Track_BG, so rows
		// alternate.
		Layout.preferredHeight = 160;
		Track_BG.SetActive (idx % 2 == 0);
		//有已選曲的
		if (PersonalStage.Instance.EditVideo.Count > idx) {
			videoData = PersonalStage.Instance.EditVideo[idx];
			LockObj.SetActive (false);
			
			SongName.gameObject.SetActive (true);
			SongName.text = videoData.Name;
			// IsSubmit sets the buttons. Only 2 shows the timestamp, and also the master button
			// when the track is not already master. Values of 2 and above show the edit button.
			// Any value other than 2 shows the review text.
			B01.gameObject.SetActive (!videoData.IsMaster && videoData.IsSubmit == 2);
			B02.gameObject.SetActive (videoData.IsSubmit >= 2);
			TimeObj.SetActive (videoData.IsSubmit == 2);
			Review.gameObject.SetActive (!(videoData.IsSubmit == 2));

			// Status 7 and above overrides the text for 3 and above; otherwise Review shows the
			// default review text.
			if (videoData.IsSubmit >= 3) {
				Review.text = R_String.Get (Message_122);
			} else {
				Review.text = R_String.Get (Message_161);
			}
			if (videoData.IsSubmit >= 7) {
				Review.text = R_String.Get (Message_164);
			}

			Time.text = string.Format("{0} {1:00}-{2:00} {3:00}:{4:00}", 
			                           videoData.Year,
			                           videoData.Month,
			                           videoData.Day,
			                           videoData.Hour,
			                           videoData.Min);
		}
		else
		{
			videoData = null;
			// Empty rows read the condition at the same index, so the condition list must be at
			// least as long as the row count.
			r_condition = CommonObject<EditSong>.Object.ConditionList [idx];
			playerLV = PlayerControl.CurrentControl.PlayerData.Lv;
			playerCharm = PlayerControl.CurrentControl.PlayerData.Meili;

			// Both the level and the charm requirements must be met. An unlocked slot is named by
			// text plus a two-digit number, so row 0 reads 01.
			if (playerLV >= r_condition.LVNeed && playerCharm >= r_condition.CharmNeed) {
				LockObj.SetActive (false);
				B02.gameObject.SetActive (true);
				SongName.gameObject.SetActive (true);
				SongName.text = string.Format ("{0}{1:00}", R_String.Get (Message_153), idx + 1);
			} else {
				NeededText.text = r_condition.Contend;
				LockObj.SetActive (true);
				B02.gameObject.SetActive (false);
				SongName.text = r_condition.Title;
			}
			TimeObj.SetActive (false);
			B01.gameObject.SetActive (false);
			Review.gameObject.SetActive (false);
		}
	}
	void SetMaster()
	{
		MessageDialog.Show (Message_120, null, Send_MasterSong);
	}

	void ClickEdit()
	{
		// A SignUpState of 1 blocks editing, as does any track still at IsSubmit 1.
		if (PlayerControl.CurrentControl.PlayerData.SignUpState == 1) {
			MessageDialog.Show (Message_143);
			return;
		}

		for (int i = 0; i < PersonalStage.Instance.EditVideo.Count; i++) {
			if (PersonalStage.Instance.EditVideo [i].IsSubmit == 1) {
				MessageDialog.Show (Message_126);
				return;
			}
		}

		// videoData is cleared for empty slots, so it only holds the track of a filled
		// row.
		if (videoData != null && videoData.IsSubmit == 2) {
			if (videoData.IsMaster) {
				MessageDialog.Show (Message_156);
			} else {
				// Replacing a submitted track that is not master asks for confirmation first; the
				// master track itself can't be replaced from here.
				MessageDialog.Show (Message_127, () => UIStation.Class<EditSongUI>().OpenSelectWindow((byte)(index + 1))); 
			}
		} else {
			UIStation.Class<EditSongUI>().OpenSelectWindow((byte)(index + 1));
			AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
		}


	}

	void Send_MasterSong()
	{
		PlayerControl.CurrentControl.Send_SetMasterSong((byte)(index+1));
		AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
	}
}
