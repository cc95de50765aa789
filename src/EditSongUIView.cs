/*
 * Holds the scene references for the song-editing screen. Awake hides the background, the track
 * object, the input window and the record button, so the screen starts with these hidden until
 * EditSongUI shows them.
 */
using UnityEngine;
using UnityEngine.UI;

public class EditSongUIView : MonoBehaviour {
	[Header("上UI")]
	public Button BackBtn;
	public Text Title;
	public Text TrackTitle;
	[Header("新增歌曲視窗")]
	public Text MessageTitle;
	public InputField Input_SongName;
	public InputField Input_URL;
	public Button SubmitBtn;
	public Button CancelBtn;
	public Text SubmitBtn_Text;
	public Text CancelBtn_Text;

	[Header("物件控制")]
	public GameObject Background;
	public GameObject MessageObj;
	public GameObject TrackObj;
	public LoopVerticalScrollRect VerticalScroll;
	[Header("選擇上傳方式")]
	public GameObject SelectObj;
	public Button SpaceBtn;
	public Button YoutubeBtn;
	public Button SelectBtn;
	public Button RecordBtn;
	[Header("文字")]
	public Text SelectTitle;
	public Text SelectWay;
	public Text YoutubeBtnText;
	public Text SelectBtnText;
	public Text RecordBtnText;


	void Awake()
	{
		Background.SetActive (false);

		Background.SetActive (false);
		TrackObj.SetActive (false);
		MessageObj.SetActive (false);
		// The record button is hidden here, although EditSongUI still wires a click listener to
		// it.
		RecordBtn.gameObject.SetActive (false);
	}
}
