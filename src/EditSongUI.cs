/*
 * Drives the song-editing screen, which has a scroll list of track slots, a chooser of upload
 * ways, and an input window for a song name and URL. OpenSelectWindow sets TrackIndex from a row.
 * The chooser buttons, the submit request and SubmitSuccess all share that TrackIndex. SendSubmit
 * checks the fields and sends the edit. SubmitSuccess then writes the result into
 * PersonalStage.Instance.EditVideo, refreshes the list and closes the screen.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class EditSongUI : UIController {

	public EditSongUIView _view;
	LoopVerticalScrollRect VerticalScroll;
	EditSong _editSong;

	const int Message_212 = 212;
	const int Message_213 = 213;
	const int Message_214 = 214;

	int TrackIndex;

	const int Message_129 = 129;
	const int Message_123 = 123;//缺少歌曲資訊
	const int Message_124 = 124;
	const int Message_151 = 151;
	const int Message_152 = 152;
	const int Message_156 = 156;
	const int Message_157 = 157;
	const int Message_158 = 158;
	const int Message_159 = 159;
	const int Message_160 = 160;
	const int Message_162 = 162;
	const int Message_163 = 163;

	/// <summary>
	/// Wires the buttons once, when the UI is created. OnShowForm, registered here, fills in the
	/// texts.
	/// </summary>
	protected override void Create()
	{
		_view = PrefabObject.GetComponent<EditSongUIView> ();
		VerticalScroll = _view.VerticalScroll;

		_view.BackBtn.onClick.AddListener(ReturnClick);
		_view.SubmitBtn.onClick.AddListener(SendSubmit);
		_view.CancelBtn.onClick.AddListener(()=>
			{
				CancelClick();
				AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
			});
		_view.YoutubeBtn.onClick.AddListener(()=>
			{
				OpenEdit(TrackIndex);
			});
		_view.SelectBtn.onClick.AddListener(()=>
			{
				VideoPick.Instant.OpenUI(VideoPick.VideoPickState.EditSong, (byte)TrackIndex);
				AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
			});

		_view.RecordBtn.onClick.AddListener(() =>
			{
				RecordedVideo.Instant.OpenUI(RecordedVideo.RecordedVideoState.EditSong,(byte)TrackIndex);
				AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
			});

		_view.SpaceBtn.onClick.AddListener(()=>
			{
				_view.SelectObj.SetActive(false);
				// Closing the chooser resets TrackIndex to 0, so no slot stays selected.
				TrackIndex = 0;
			});
		EventHandler.OnShowForm = OnShowForm;
		EventHandler.OnHideForm = OnHideForm;
	}
		
	protected override void OnBackPressed()
	{
		ReturnClick ();
	}

	void OnShowForm()
	{
		// The EditSong object is taken here, so OnShowForm must run before RefreshView can read
		// the condition list.
		_editSong = CommonObject<EditSong>.Object;

		RefreshView ();

		_view.Title.text = R_String.Get(Message_151);
		_view.MessageTitle.text = R_String.Get(Message_156);
		_view.Input_SongName.placeholder.GetComponent<Text>().text = R_String.Get(Message_157);
		_view.Input_URL.placeholder.GetComponent<Text>().text = R_String.Get(Message_158);
		_view.CancelBtn_Text.text = R_String.Get(Message_159);
		_view.SubmitBtn_Text.text = R_String.Get(Message_160);

		_view.TrackTitle.text = R_String.Get(Message_152);

		_view.YoutubeBtnText.text = R_String.Get (Message_212);
		_view.SelectBtnText.text = R_String.Get (Message_213);
		_view.RecordBtnText.text = R_String.Get (Message_214);
		_view.SelectTitle.text = R_String.Get(Message_162);
		_view.SelectWay.text = R_String.Get(Message_163);
	}

	void OnHideForm()
	{
	}


	void ReturnClick()
	{
		AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
		Hide ();
	}


	/// <summary>
	/// Opens only the input window and its background; TrackIndex keeps the slot chosen earlier.
	/// </summary>
	public void OpenEdit(int index)
	{
		_view.MessageObj.SetActive(true);
		_view.Background.SetActive(true);
		AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
	}

	string normalizeURL;
	string downloadURL;
	void SendSubmit()
	{
		// Both fields must be non-empty and the URL must pass YoutubeVideo.NormalizeURL; otherwise
		// a message is shown and nothing is sent.
		if (_view.Input_SongName.text == string.Empty || _view.Input_URL.text == string.Empty) {
			MessageDialog.Show (Message_123);
			return;
		}

		bool correctURL = CommonObject<YoutubeVideo>.Object.NormalizeURL(_view.Input_URL.text, out normalizeURL);
		if(correctURL)
		{
		}
		else
		{
			MessageDialog.Show(Message_124);
			return;
		}


		// The URL text as typed is sent, together with TrackIndex as a byte.
		PlayerControl.CurrentControl.SendEdit ((byte)TrackIndex, _view.Input_SongName.text, _view.Input_URL.text);
		AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
	}

	/// <summary>
	/// Closes only the input window; the chooser and TrackIndex are left as they are.
	/// </summary>
	void CancelClick()
	{
		_view.MessageObj.SetActive(false);
		_view.Background.SetActive(false);
	}

	public void SubmitSuccess()
	{
		// TrackIndex is 1-based; for an index past the list, a new VideoData is added to EditVideo.
		int index = TrackIndex - 1;
		if (index >= PersonalStage.Instance.EditVideo.Count) {
			VideoData newVideo = new VideoData ();
			newVideo.URL = _view.Input_URL.text;
			newVideo.IsSubmit = 1;
			newVideo.Name = _view.Input_SongName.text;
			PersonalStage.Instance.EditVideo.Add (newVideo);
		} else {
			// An existing slot is overwritten in place and marked IsSubmit 1.
			PersonalStage.Instance.EditVideo [index].IsSubmit = 1;
			PersonalStage.Instance.EditVideo [index].Name = _view.Input_SongName.text;
			PersonalStage.Instance.EditVideo [index].URL = _view.Input_URL.text;
		}

		MessageDialog.Show (Message_129);
		RefreshView ();
		CancelClick ();
		this.Hide ();

	}

	public void RefreshView()
	{
		// The list length follows the condition table, not the number of EditVideo entries.
		// RefillCells(0) redraws from the first cell.
		VerticalScroll.totalCount = _editSong.ConditionList.Count;
		VerticalScroll.RefillCells(0);

	}

	public void OpenSelectWindow(byte Index)
	{
		// A slot past the filled ones maps to the next free slot: with 2 videos, Index 5 becomes
		// TrackIndex 3, which SubmitSuccess then appends.
		if (Index > PersonalStage.Instance.EditVideo.Count) {
			TrackIndex = PersonalStage.Instance.EditVideo.Count + 1;
		} else {
			TrackIndex = Index;
		}
				

		_view.SelectObj.SetActive (true);

	}

}
