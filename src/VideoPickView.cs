/*
 * Inspector references for the video pick screen: the title area, the list area with its loop
 * scroll, template item and empty text, and the upload area with preview, buttons, labels and song
 * input.
 */
using UnityEngine;
using UnityEngine.UI;

public class VideoPickView : MonoBehaviour
{
    [Header("UI-標題區")]
    
    public Text Title;
    public Button Return;
    
    [Header("影片區")]

    public GameObject SelectObj;
    public LoopVerticalScrollRect ScrollRect;
    public GameObject ScrollItem;
    public Text EmptyText;
   
    [Header("上傳區")]

    public GameObject UploadObj;
    public GameObject SubmitObj;
    
    public RawImage VideoImage;
    public Button PlayBtn;
    
    public Button UploadBtn;
    public Text UploadText;
    public Button ReselectBtn;
    public Text ReselectText;
    public Button SubmitBtn;
    public Text SubmitText;
    public Button CancelBtn;    
    public Text CancelText;

    public Text Placeholder;
    public Text SongName;
    public Text UploadTitle;
    public InputField SongInput;

    /// <summary>
    /// The upload and submit panels start hidden, so the screen opens on the list.
    /// </summary>
    private void Awake()
    {
        SubmitObj.SetActive(false);
        UploadObj.SetActive(false);
    }
}
