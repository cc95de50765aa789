/*
 * Holds inspector-assigned references for the recording screen: title and return button, recording
 * controls and their labels, the recorded-time text, the thumbnail and live camera images, and the
 * upload window. RecordedVideoUI reads and toggles them.
 */
using UnityEngine;
using UnityEngine.UI;

public class RecorderedVideoView : MonoBehaviour {

	[Header("上UI")]
	public Text UI_Title;
	public Button ReturnBtn;
	public GameObject UpObj;

	[Header("錄製區")]
	public Button PlayBtn;
	public Button RecordBtn;
	public Button UploadBtn;
    public Button ReRecordBtn;
	public Button StopBtn;
	public Button ChangeViewBtn;
	public Text RecordBtnText;
	public Text UploadBtnText;
	public Text ReRecordBtnText;
	public Text ChangeViewText;
    public Text RecordTime;
	public RawImage VideoPic;
    public RawImage CameraView;

	[Header("上傳視窗")]
	public GameObject UploadObj;
    public Text UploadTitle;
	public InputField Input_SongName;
	public Text Placeholder;
	public Text SongName;
	public Button SubmitBtn;
	public Text SubmitBtnText;
	public Button CancelBtn;
	public Text CancelBtnText;

    void Awake()
    {
        // The upload window starts hidden; OpenUploadWindow shows it and CancelClick hides it
        // again.
        UploadObj.SetActive(false);
    }
}
