/*
 * Inspector-wired references for a video list screen. They cover back, random and order buttons
 * with their indicator lights, the video and YouTube playback objects and controls, seek bar
 * widgets with their tweeners, and a looping vertical scroll. The class has no behaviour; other
 * code reads these fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class VideoListView : MonoBehaviour
{
    [Header("UI 控制")]
    public Button BackBtn;
    public Text  Title;
    public Button RandomBtn;
    public Button OrderBtn;
    public Image RandomLight;
    public Image OrderLight;

    [Header("影片")]
    public GameObject YoutubeObj;
    public GameObject Video;
    public GameObject Content;
    public MediaPlayerCtrl MediaPlayerCtrl;
    public Button PlayBtn;
    public Button PauseBtn;
    public GameObject LRObject;
    public Button LeftBtn;
    public Button RightBtn;
    public Text SongName;
    public RawImage VideoPic;
    public YoutubeVideo YoutubeCtrl;
    public GameObject SeekBar;
    public GameObject VideoTools;
    public Button PauseButton;
    public Button FullScreenBtn;
    public Button EndScreenBtn;
    public Text VideoSeek;

    [Header("Tweener")]
    public MyCustomTweener SeekBgTweener;   
    public MyCustomTweener FillTweener;     
    public MyCustomTweener HandleTweener;   
    public MyCustomTweener SeekBarBgTweener;     


    [Header("拖曳屬性")]
    public LoopVerticalScrollRect VerticalScroll;
}
