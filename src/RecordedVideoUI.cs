/*
 * Drives the video-recording screen. The webcam shows through UI hierarchy 2, whose camera is
 * rendered into a pool of three render textures, and each texture's native pointer id is passed to
 * an Android recorder. Recording is a handshake: StartRecord marks every pooled texture free,
 * Update posts one frame while waitDrop is set, and the native onVideoApply callback returns a
 * texture and sets waitDrop again. Stopping ends the recording and shows a thumbnail. The file can
 * then be replayed, re-recorded or uploaded, and the upload callback passes the video URL to
 * RecordedVideo.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System.Collections;
using System.Diagnostics;
using Plugins.Android;
using Debug = UnityEngine.Debug;

public class RecordedVideoUI : UIController
{
    /// <summary>
    /// Pairs a pooled render texture with its native texture pointer as an int, the id exchanged
    /// with the native recorder; tex and rtex refer to the same texture.
    /// </summary>
    internal class Texinfo
    {
        internal int id;
		internal Texture tex;
		internal RenderTexture  rtex;
	}

	/// <summary>
	/// File name under Application.persistentDataPath; recording, thumbnail, playback and upload
	/// all build the same path from it.
	/// </summary>
	private string savename = "myvideo.mp4";
	private string sid = string.Empty;
    private AndroidJavaObject uploader;
	/// <summary>
	/// Pool of three 640x1136 render textures that receive rendered frames; InitCamera rebuilds it
	/// each time it runs.
	/// </summary>
	private RenderTexture[] camera2D = new RenderTexture[3];
	/// <summary>
	/// Maps each pooled texture's id to its Texinfo so an id from the native callback can be turned
	/// back into a texture. It must be empty before InitCamera, because Add throws on a repeated
	/// key.
	/// </summary>
	private Dictionary<int,Texinfo> dict = new Dictionary<int,Texinfo>();
	/// <summary>
	/// Textures free to receive the next frame, used first-in first-out: ChangeUsedTexture takes
	/// index 0 and onVideoApply appends.
	/// </summary>
	private List<Texinfo> frees = new List<Texinfo>();
	private AndroidJavaObject activity;
	private string sinfo;


	private RecorderedVideoView _view;

	private RecordedVideo _recordedVideo;

    private float SeekTime;

    /// <summary>
    /// The two rotations are roughly a quarter turn about Z in opposite directions; the front
    /// camera also gets frontScale, which flips the image on the Y axis.
    /// </summary>
    private Quaternion baseRotation = new Quaternion(0, 0, -0.7f, 0.7f);
    private Quaternion frontRotation = new Quaternion(0, 0, 0.7f, 0.7f);
    private Vector3 baseScale = new Vector3(1f, 1f, 1f);
    private Vector3 frontScale = new Vector3(1f, -1f, 1f);

    private bool isFront = true;

    /// <summary>
    /// True while recording; it gates both the on-screen timer and frame posting in Update.
    /// </summary>
    private bool Record;

    private const int Message_122 = 122;
    private const int Message_123 = 123;
    private const int Message_130 = 130;
    private const int Message_214 = 214;
    private const int Message_215 = 215;
    private const int Message_216 = 216;
    private const int Message_217 = 217;
    private const int Message_218 = 218;
    private const int Message_219 = 219;
    private const int Message_220 = 220;
    private const int Message_221 = 221;
    private const int Message_222 = 222;
    private const int Message_223 = 223;
    private const int Message_224 = 224;

    protected override void Create()
    {
        _view = PrefabObject.GetComponent<RecorderedVideoView>();
        // This uploader is built with the current Unity activity and is used only for preview
        // layout and start; recording and upload go through videoObj.
        activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
		uploader = new AndroidJavaObject("com.wanbantest.glviewlibrary.VideoRecordUploader", activity);

        uploader.Call("SetVideoSize", 640, 1136);
        _view.PlayBtn.onClick.AddListener(PlayVideo);        
		_view.StopBtn.onClick.AddListener(StopRecord);
        _view.RecordBtn.onClick.AddListener(StartRecord);
		_view.ChangeViewBtn.onClick.AddListener(ChangeCamera);
        _view.UploadBtn.onClick.AddListener(OpenUploadWindow);
        _view.ReRecordBtn.onClick.AddListener(ClickRerecord);

        // An empty song name shows a dialog and stops. Otherwise SubmitSong is handed to a
        // confirmation dialog instead of being called here.
        _view.SubmitBtn.onClick.AddListener(() =>
        {
            AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);

            if (_view.SongName.text == string.Empty)
            {
                MessageDialog.Show(Message_123, null, null, null);  //提示要輸入歌曲名才能上傳
                return;
            }
            else
                MessageDialog.Show(Message_122, SubmitSong, null, null);
        });

        _view.CancelBtn.onClick.AddListener(CancelClick);
        
        // StopRecord runs before CloseUI so an active recording is ended and the webcam stopped
        // before the screen hides.
        _view.ReturnBtn.onClick.AddListener( ()=> {

            AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
            StopRecord();
            _recordedVideo.CloseUI();
        });

        EventHandler.OnShowForm = OnShowForm;
	}

    protected override void OnBackPressed()
    {
        AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);

        StopRecord();
        _recordedVideo.CloseUI();
    }

    private void OnShowForm()
    {
        // _recordedVideo is set only here, so the return button, back handling and UploadCallback
        // depend on the form having been shown.
        _recordedVideo = RecordedVideo.Instant;
		_view.UI_Title.text = R_String.Get (Message_214);

		_view.UploadBtnText.text = R_String.Get (Message_215);
		_view.RecordBtnText.text = R_String.Get (Message_216);
		_view.ChangeViewText.text = R_String.Get (Message_217);
		_view.ReRecordBtnText.text = R_String.Get (Message_220);
		_view.UploadTitle.text = R_String.Get (Message_221);
		_view.Placeholder.text = R_String.Get (Message_222);
		_view.CancelBtnText.text = R_String.Get (Message_223);
		_view.SubmitBtnText.text = R_String.Get (Message_224);

        InitCamera ();
        Init();
    }

    static string LIVE_ERR = "Err: ";
    static string LIVE_CREATE = "Create: ";
    static string LIVE_CREATE_ERR = "Create Err: ";
    static string LIVE_START = "Start: ";
    static string LIVE_START_ERR = "Start Err: ";
    static string LIVE_ACTIVE = "Active: ";
    static string LIVE_ACTIVE_TIMEOUT = "Active TimeOut: ";
    static string LIVE_RETRY = "Please retry";

    private float timer_f;
    private int timer_i, min, sec;

    void Update ()
	{
        // Whole seconds are counted in timer_i. When timer_f reaches one second it is reset to 0
        // rather than reduced by 1, so any excess fraction is dropped. For example, timer_i 75
        // gives min 1 and sec 15, shown as 01:15 after the label.
        if (Record)
        {
            timer_f += Time.deltaTime;
            if (timer_f >= 1)
            {
                timer_f = 0;
                timer_i++;
            }

            min = timer_i / 60;
            sec = timer_i % 60;
            _view.RecordTime.text = string.Format("{0} {1:00}:{2:00}", R_String.Get(Message_218), min, sec);
        }

        // At most one frame is posted per Update, and only after StartRecord or onVideoApply has
        // signalled a free texture.
        if (waitDrop && Record) {
			OnPost ();
		}  
    }

    const string END_CHAT = "Chat Live End";
    const string END_LIVE = "Live End";

    const string END_RECORD = "Video Record End";

    const int PUBLISH_KIND_RECORD = 1;

    private AndroidJavaObject _videoObj;
    /// <summary>
    /// Built lazily on first access with the current activity, a 640x1136 size, a full 640x1136
    /// clip from the origin, and this GameObject's name with onVideoApply as the frame callback.
    /// Setting it to null, as LoadVideoImage does, makes the next access create a fresh instance.
    /// </summary>
    private AndroidJavaObject videoObj{
        get{
            if (_videoObj == null) {
                AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
                AndroidJavaObject activity = jc.GetStatic<AndroidJavaObject> ("currentActivity");
                _videoObj = new AndroidJavaObject ("com.wanbantest.glviewlibrary.extend.VideoUploader", activity);

				_videoObj.Call ("SetVideoSize", 640, 1136);
				_videoObj.Call ("SetFrameCallback", gameObject.name, "onVideoApply");

				_videoObj.Call("SetTextureClip", 0, 0, 640, 1136, 640, 1136);                   
            }
            return _videoObj;
        }
        set{
            _videoObj = value;
        }
    }

    WebCamTexture webTex;
	/// <summary>
	/// Counts frame posts that found no free texture; StartRecord resets it.
	/// </summary>
	int dropnum = 0;
	/// <summary>
	/// Set when a texture becomes free and cleared after each post, so every post waits for a new
	/// signal.
	/// </summary>
	private bool waitDrop = false;  
	private bool isCreating = false;
	Texinfo used;
	RenderTexture rts;

	/// <summary>
	/// Also reruns after ChangeCamera and ReRecord. Both come after StopRecord has cleared dict,
	/// because ReRecordBtn is shown only by StopRecord.
	/// </summary>
	private void InitCamera()
    {
		RenderShare.LogingUIisSet = true;
        
		// The previous camera texture is released before being replaced; the new one has a 24-bit
		// depth buffer.
		if (rts != null) rts.Release ();
		rts = new RenderTexture (640,1136,24);
		rts.name = "Cameratexture";
		UGUI.Hierarchies [2].canvas.gameObject.SetActive (true);
		// Hierarchy 2's camera renders into rts with a fully transparent background.
		UGUI.Hierarchies [2].camera.targetTexture = rts;
        UGUI.Hierarchies[2].camera.targetTexture.Create();
        UGUI.Hierarchies[2].camera.backgroundColor = new Color(0, 0, 0, 0);

		for (int i = 0; i < camera2D.Length; i++) {
			if (camera2D [i] != null) camera2D [i].Release ();
			camera2D [i] = new RenderTexture (640, 1136, 24);
            camera2D [i].filterMode = FilterMode.Point;
			camera2D [i].Create ();
			Texinfo info = new Texinfo ();
			// The native pointer, cast to int, becomes the id used both as the dict key and in
			// calls to the native recorder.
			IntPtr pnt = camera2D [i].GetNativeTexturePtr ();
			info.id = pnt.ToInt32 ();
			info.tex = camera2D [i];
			info.rtex = camera2D[i];
			dict.Add (pnt.ToInt32 (), info);
			Debug.Log ("初始 ID:"+info.id+ " tex:"+info.tex);
		}

        // If several devices match, the first one is used.
        for (int i = 0; i < WebCamTexture.devices.Length; i++)
        {
            // If no device has the wanted facing, webTex keeps its previous value.
            if (isFront)
            {
                if (WebCamTexture.devices[i].isFrontFacing)//是否為前置鏡頭 
                {
                    webTex= new WebCamTexture(WebCamTexture.devices[i].name, 640, 1136, 60);
                    webTex.Play();
                    break;
                }
            }
            else
            {
                if (!WebCamTexture.devices[i].isFrontFacing)
                {
                    webTex = new WebCamTexture(WebCamTexture.devices[i].name, 640, 1136, 60);
                    webTex.Play();
                    break;
                }
            }
        }
        
        // The hierarchy 2 RawImage and CameraView get the same rotation and scale, so the preview
        // matches what is rendered into the frame textures. The front camera uses frontRotation
        // with the Y-flipping frontScale; the back camera uses baseRotation at unit scale.
        if (UGUI.Hierarchies [2].layers [0].transform.Find ("RawImage")) {

            if (isFront)
            {
                _view.CameraView.transform.localRotation = frontRotation;
                _view.CameraView.transform.localScale = frontScale;
                UGUI.Hierarchies[2].layers[0].transform.Find("RawImage").transform.localRotation = _view.CameraView.transform.localRotation;
                UGUI.Hierarchies[2].layers[0].transform.Find("RawImage").transform.localScale = _view.CameraView.transform.localScale;
            }
            else
            {
                Debug.Log(_view.CameraView.transform.localRotation);
                _view.CameraView.transform.localRotation = baseRotation;
                Debug.Log(_view.CameraView.transform.localRotation);
                _view.CameraView.transform.localScale = baseScale;
                UGUI.Hierarchies[2].layers[0].transform.Find("RawImage").transform.localRotation = _view.CameraView.transform.localRotation;
                UGUI.Hierarchies[2].layers[0].transform.Find("RawImage").transform.localScale = _view.CameraView.transform.localScale;
            }

            UGUI.Hierarchies [2].layers [0].transform.Find ("RawImage").GetComponent<RawImage> ().texture = webTex;
            _view.CameraView.texture = UGUI.Hierarchies [2].layers [0].transform.Find ("RawImage").GetComponent<RawImage> ().texture;
		}

        _view.CameraView.gameObject.SetActive(true);
        _view.VideoPic.gameObject.SetActive(false);
    }

	/// <summary>
	/// Native frame callback. The id string is parsed to an int and looked up in dict, and that
	/// texture goes back to frees with waitDrop set; the END_RECORD message is ignored.
	/// </summary>
	void onVideoApply(string sid ) {
		if (sid == END_RECORD) {
			return;
		}
		int isid = int.Parse (sid);
		frees.Add (dict [isid]);
		waitDrop = true;
	}

	/// <summary>
	/// A free texture's id is passed to AddCameraFrame. waitDrop is cleared either way, so a post
	/// that found nothing also waits for the next callback.
	/// </summary>
	private void OnPost() {        
		if(ChangeUsedTexture()){
			videoObj.Call("AddCameraFrame",used.id);
		}
		waitDrop = false;
	}

	/// <summary>
	/// Takes the oldest free texture and renders hierarchy 2's camera into it once. It then
	/// restores the camera's own target so the preview keeps going to rts. If frees is empty it
	/// counts a drop and returns false. The stopwatch only feeds the log line.
	/// </summary>
	private bool ChangeUsedTexture(){
		Stopwatch watch = new Stopwatch ();
		watch.Reset ();
		watch.Start ();       
		if (frees.Count == 0) {
			dropnum++;
			return false;
		}
		used = frees [0];
		frees.RemoveAt (0);
        RenderTexture rt2d = used.rtex;
        if (UGUI.Hierarchies[2].camera != null)
        {
            Debug.Log("渲染Camera");
            RenderTexture cacheRt = UGUI.Hierarchies[2].camera.targetTexture;
            UGUI.Hierarchies[2].camera.targetTexture = rt2d;
            UGUI.Hierarchies[2].camera.Render();
            UGUI.Hierarchies[2].camera.targetTexture = cacheRt;
        }

        watch.Stop ();
		string time = watch.Elapsed.TotalMilliseconds.ToString();
		Debug.Log ("執行時間---" + time + " used.id = " + used.id);
		return true;
	}

	/// <summary>
	/// The coroutine ends at once; the result arrives later through UploadCallback, which is named
	/// in the native call with this GameObject. The file path doubles as the description, and any
	/// exception from the call is kept in sinfo.
	/// </summary>
	IEnumerator uploadFileFromUnity(string fname,string nameTitle){
		sinfo = "start upload from Unity ... " + fname;
        string desc = fname;
		string privacy = "public";
		try{
			videoObj.Call ("UploadToYoutubeFromUnity", fname, nameTitle, desc, privacy, "tag1;temp", gameObject.name, "UploadCallback");
		}catch(Exception e){
			sinfo = e.Message;
		}
		yield break;
	}

	private int tp;
	private int lf;
	private int wd;
	private int ht;

    void Init()
    {
        _view.PlayBtn.gameObject.SetActive(false);
        _view.StopBtn.gameObject.SetActive(false);
        _view.RecordBtn.gameObject.SetActive(true);
        _view.ChangeViewBtn.gameObject.SetActive(true);

        _view.UploadBtn.gameObject.SetActive(false);
        _view.ReRecordBtn.gameObject.SetActive(false);

        _view.UploadObj.SetActive(false);

        _view.VideoPic.gameObject.SetActive(false);
        SeekTime = 0;

        // tp is the top offset for startPreview's SetViewLayout; wd and ht match the 640x1136
        // recording size.
        tp = MapManager.Instance.TopDist;
        wd = 640;
        ht = 1136;
    }

    void InitPreview() {
		App.Behaviour.StartCoroutine (startPreview());
	}

	IEnumerator startPreview(){
		// Lays out the native preview from lf, tp, wd and ht, then starts it after 0.2 seconds.
		uploader.Call("SetViewLayout", lf, tp, wd, ht);
		yield return new WaitForSeconds (0.2f);
		uploader.Call("StartPreview");
	}

	private void StartRecord()
	{
		AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
        try{
            string APPPath = Application.persistentDataPath;
            
            // Any existing file is deleted before the native recorder starts writing to the same
            // path.
            if (File.Exists(APPPath + "/" + savename)) {
				File.Delete (APPPath + "/" + savename);
			}
			videoObj.Call ("StartRecord", Application.persistentDataPath + "/" + savename);
			sinfo = "begin rec: "+ Application.persistentDataPath + "/"+savename;
			dropnum = 0;

		}catch(Exception e){
			sinfo = e.Message;
		}
		// All pooled textures are made free and waitDrop is set, so the next Update posts the
		// first frame.
		frees.Clear ();
		foreach (Texinfo info in dict.Values) {
			frees.Add (info);
		}
		waitDrop = true;

        _view.RecordBtn.gameObject.SetActive(false);
        _view.ChangeViewBtn.gameObject.SetActive(false);
        _view.StopBtn.gameObject.SetActive(true);
        Record = true;

        timer_i = 0;
	}

    void StopRecord()
	{
        AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
        // Only a running recording is ended and given a thumbnail; other calls, such as return,
        // back, or ChangeCamera before recording, only reset UI and camera state.
        if (Record) App.Behaviour.StartCoroutine (LoadVideoImage ());
		_view.StopBtn.gameObject.SetActive(false);
		_view.UploadBtn.gameObject.SetActive(true);
        _view.ReRecordBtn.gameObject.SetActive(true);
        _view.PlayBtn.gameObject.SetActive(true);

        Record = false;
		waitDrop = false;

        if (webTex)
        {
            webTex.Stop ();
        }

        UGUI.Hierarchies[2].canvas.gameObject.SetActive(false);
        UGUI.Hierarchies[2].camera.targetTexture = null;
        _view.CameraView.gameObject.SetActive(false);
        // Clearing dict lets the next InitCamera register new textures; frees is left as is and is
        // refilled by StartRecord.
        dict.Clear(); 
    }

    private IEnumerator LoadVideoImage()
    {
        // After EndRecord the recorder instance is dropped, so the next videoObj access, including
        // the upload, creates a new one.
        videoObj.Call("EndRecord");
        videoObj = null;
        yield return new WaitForSeconds(0.2f);
        if (Application.isMobilePlatform) AndroidVideoBitmap.InitAndroidJavaClass();

        byte[] fileBytes = null;
        string filePath = Application.persistentDataPath + "/" + savename;

        if (Application.isMobilePlatform)
        {
            // On mobile a 640x360 thumbnail is built from the video; an empty result only adds a
            // one-frame wait. If fileBytes is still null, including on other platforms, the raw
            // file bytes are loaded instead.
            fileBytes = AndroidVideoBitmap.createVideoBitmapBytes(filePath, 640, 360);
            if (fileBytes == null || fileBytes.Length == 0)
            {
                yield return null;
            }
           
            
        }
        yield return null;
        Texture2D texture = new Texture2D(0, 0, TextureFormat.ARGB32, false);
        if (fileBytes == null && File.Exists(filePath))
        {
            fileBytes = File.ReadAllBytes(filePath);
        }

        if (fileBytes != null) texture.LoadImage(fileBytes);
        _view.VideoPic.gameObject.SetActive(true);
        _view.VideoPic.texture = texture;
    }

    /// <summary>
    /// StartRecord hides this button and Init shows it again. StopRecord stops the current webcam
    /// and clears dict, then InitCamera opens a device with the other facing.
    /// </summary>
    void ChangeCamera()
    {
        AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
        isFront = !isFront;
        StopRecord();
        Init();
        InitCamera();
    }

    void ClickRerecord()
    {
        AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
        // ReRecord runs through the dialog. It resets the buttons and camera, and the next
        // StartRecord deletes the old file.
        MessageDialog.Show(Message_130, null, ReRecord, null);
    }

    void ReRecord()
    {
        AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);

        Init();
        InitCamera();
    }

    void OpenUploadWindow()
    {
        AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
        _view.UploadObj.SetActive(true);
    }

    void SubmitSong()
    {
        string songname = _view.SongName.text;
        string songfile = Application.persistentDataPath + "/" + savename;
        StartCoroutine(uploadFileFromUnity(songfile, songname));
    }

    /// <summary>
    /// On success, the id from the native uploader becomes a YouTube watch URL that is sent with
    /// the song name through RecordedVideo, which picks sign-up or edit from its State. A retry
    /// message resubmits the same file and name; any other message shows a fixed error dialog.
    /// </summary>
    void UploadCallback(string msg){
		if (msg == "Upload OK") {
			string id = videoObj.Call<string> ("GetVideoId");
			sinfo = "callback: " + id;
			string url = "http://youtube.com/watch?v=" + id;
            string songname = _view.SongName.text; 

            _recordedVideo.Send_Protocol_UploadURL(songname, url);
        }
        else if (msg == "Please retry") {
			SubmitSong ();
		}
        else
        {
            MessageDialog.Show("上傳資料有誤", null, null, null);            
        }        
    }

    void PlayVideo()
    {
        AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
        Handheld.PlayFullScreenMovie(Application.persistentDataPath + "/" + savename, Color.black);
    }

	void CancelClick(){
        AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);

        // Clears the typed name and hides the upload window without uploading.
        _view.Input_SongName.text = string.Empty;
        _view.UploadObj.gameObject.SetActive(false);


    }
    
}
