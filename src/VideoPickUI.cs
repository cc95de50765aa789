/*
 * Screen controller for picking a device video and uploading it. Create wires the view, builds an
 * Android uploader around the current activity, and sets the show and hide handlers. Each show
 * asks VideoPick for a page, and VideoPick calls UpdateList to size the scroll and refresh cells.
 * Choosing a cell moves from the list panel to the upload panel with a preview. Submitting checks
 * the song name, confirms through a dialog, and starts the plugin upload, which reports back to
 * UploadCallback. A success there sends the song name and video URL through VideoPick.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Plugins.Android;
using UnityEngine;
using UnityEngine.UI;
using Object = System.Object;


public class VideoPickUI : UIController
{
    private VideoPick _videoPick;
    private VideoPickView _view;

    /// <summary>
    /// These are message and string IDs passed to MessageDialog.Show and R_String.Get.
    /// </summary>
    private const int Message_122 = 122;     
    private const int Message_123 = 123;     
    private const int Msg_213 = 213; //empty text
    private const int Msg_215 = 215;    
    private const int Msg_221 = 221;    
    private const int Msg_222 = 222;    
    private const int Msg_223 = 223;    
    private const int Msg_224 = 224;   
    
    protected override void Create()
    {
        _view = PrefabObject.GetComponent<VideoPickView>();           
        _view.EmptyText.text = R_String.Get(Msg_213);
            
        _view.Return.onClick.AddListener(() =>
        {
            AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
            _videoPick.CloseUI();
        });
        // The template item and its parent are hidden, and only the scroll's own content is shown.
        _view.ScrollItem.SetActive(false);
        _view.ScrollItem.transform.parent.gameObject.SetActive(false);
        _view.ScrollRect.enabled = true;
        _view.ScrollRect.content.gameObject.SetActive(true);
        _view.EmptyText.gameObject.SetActive(false);
        _view.PlayBtn.onClick.AddListener(PlayVideo);
        _view.ReselectBtn.onClick.AddListener(Reselect);
        
        _view.UploadBtn.onClick.AddListener(ClickUpload);

        _view.SubmitBtn.onClick.AddListener(() =>
        {
            AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
            // An empty song name shows Message_123 and stops; otherwise Message_122 is shown with
            // SubmitClick passed to it.
            if (_view.SongName.text == string.Empty)
            {
                MessageDialog.Show(Message_123);
                return;
            }
            MessageDialog.Show(Message_122, SubmitClick);
        });

        _view.CancelBtn.onClick.AddListener(()=>
        {
            AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
            _view.SongInput.text = "";
            _view.SubmitObj.SetActive(false);
        });
        
        // The current activity comes from UnityPlayer and is handed to the uploader's constructor.
        // The uploader is then used by both upload coroutines and by UploadCallback.
        AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        activity = cls.GetStatic<AndroidJavaObject>("currentActivity");
        uploader = new AndroidJavaObject("com.zalvinix.glviewlibrary.VideoRecordUploader",
            new Object[] {
                activity
            });
        // Assigning these replaces any handlers set earlier.
        EventHandler.OnShowForm = OnShowForm;
        EventHandler.OnHideForm = OnHideForm;
    }

    protected override void OnBackPressed()
    {
        AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
        _videoPick.CloseUI();
    }

    private void OnShowForm()
    {
        _videoPick = VideoPick.Instant;
        // Every show requests a page; VideoPick ignores the request while loading or once all
        // pages have arrived.
        _videoPick.Send_GetList();
        // 文字初始化
        _view.UploadText.text = R_String.Get(Msg_215);        
        _view.UploadTitle.text = R_String.Get(Msg_221);
        _view.Placeholder.text = R_String.Get(Msg_222);
        _view.CancelText.text = R_String.Get(Msg_223);
        _view.SubmitText.text = R_String.Get(Msg_224);
    }
    
    private AndroidJavaObject uploader;
    private AndroidJavaObject activity;
    string savename = "myvideo.mp4";
    string sinfo=string.Empty;

    void OnHideForm()
    {
        
    }
    IEnumerator uploadFile(string fname){
        sinfo = "start upload ... "+fname;
        string title = "test "+DateTime.Now.ToString();
        string desp = fname;
        string privacy = "public";//public, private, unlisted
        try {
            // If the Java call throws, the message is kept in sinfo and the coroutine ends without
            // polling.
            uploader.Call("UploadToYoutube",new object[] {fname, title,desp, privacy, "tag1;temp"});
        }catch(Exception ex){
            sinfo = ex.Message;
            yield break;
        }
        string lastmsg = null;
        // GetLastInfo is polled once per frame until it returns text, and that text then decides
        // between the video ID and the error message.
        while(true)
        {
            lastmsg = uploader.Call<string>("GetLastInfo");
            if(string.IsNullOrEmpty(lastmsg))
            {
               yield return null;
            } 
            else
            {
                break;
            }
        }
        if(lastmsg=="Upload OK"){
            sinfo=uploader.Call<string>("GetVideoId");
        }else {
            sinfo=lastmsg;
        }
    }
    
    void UploadCallback(string msg)
    {
        // On "Upload OK" it fetches the video ID, builds a watch URL and sends it with the song
        // name. On "Please retry" it calls SubmitClick, which restarts the upload with the same
        // file and name. Any other reply shows an error dialog.
        if (msg =="Upload OK")
        {
            string vi = uploader.Call<string>("GetVideoId");
            sinfo="callback: "+vi;
            string url = "http://youtube.com/watch?v=" + vi;
            string songName = _view.SongName.text;
        
            _videoPick.Send_Protocol_UploadURL(songName, url);
        }
        else if (msg == "Please retry")
        {
            SubmitClick();
        }
        else
        {
            MessageDialog.Show("上傳資料有誤");
        }
    }
    
    IEnumerator uploadFileFromUnity(string fname, string nameTitle){
        sinfo = "start upload from Unity ... "+fname;
        string title = "test "+DateTime.Now.ToString();
        string desp = fname;
        string privacy = "public";//public, private, unlisted
        try {
            // The two trailing strings name the receiving object and the UploadCallback method.
            // The coroutine ends right after this call, and the result arrives only through
            // UploadCallback.
            uploader.Call("UploadToYoutubeFromUnity",new object[] {fname, nameTitle, desp, privacy, "tag1;temp","VideoPickUI","UploadCallback"});
        }catch(Exception ex){
            sinfo = ex.Message;
            yield break;
        }
    }


    public void UpdateList()
    {
        // The list is redrawn only after a page has arrived.
        if (!_videoPick.IsDoneGetList)
        {
            return;
        }
        
        _view.SelectObj.SetActive(true);
        List<VideoPickItem> lis = _videoPick.VideoList;
        int numField = VideoPickCallBack.FIELD_NUM;
        // Rows are rounded up, with one extra row while pages remain. For example, 32 items with
        // more to come give 8 + 1 = 9 rows, and showing row 8 loads the next page.
        int count = lis.Count / numField + (lis.Count % numField == 0 ? 0 : 1);
        bool isEmpty = (count <= 0);
        
        if (isEmpty)
        {
            // This fixed text replaces the Msg_213 text set in Create.
            _view.EmptyText.text = "無資料";
            _view.ScrollRect.totalCount = 0;
        }
        else
        {
            if (!_videoPick.IsDoneGetAll)
            {
                _view.ScrollRect.totalCount = count + 1;
            }
            else
            {
                _view.ScrollRect.totalCount = count;
            }
        }
        _view.EmptyText.gameObject.SetActive(isEmpty);
        // SeekPos is the first item of the page just loaded, and only the cell whose row holds it
        // redraws.
        _view.ScrollRect.content.BroadcastMessage("BroadcastUpdateItem", _videoPick.SeekPos, SendMessageOptions.DontRequireReceiver);        
    }

    public void SelectVideo(VideoPickItem item)
    {
        _item = item;
        
        // The preview is decoded from FileBytesBig; when that is null, the new texture stays
        // empty.
        Texture2D t = new Texture2D(0, 0, TextureFormat.ARGB32, false);
        string filepath = item.FilePath;
        if (item.FileBytes == null && File.Exists(filepath)) 
        {
            item.FileBytes = File.ReadAllBytes(filepath);
        }
        if (item.FileBytesBig != null)
        {
            t.LoadImage(item.FileBytesBig);
        }
        
        _view.VideoImage.texture = t;
        
        _view.SelectObj.SetActive(false);
        _view.UploadObj.SetActive(true);
    }
    
    VideoPickItem _item;
    private void PlayVideo()
    {
        AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
        // _item is set only by SelectVideo, so this relies on a video having been selected first.
        Handheld.PlayFullScreenMovie(_item.FilePath, Color.black, FullScreenMovieControlMode.Full);
    }
    
    private void ClickUpload()
    {
        AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
        _view.SubmitObj.SetActive(true);
    }

    private void SubmitClick()
    {
        string text = _view.SongName.text;
        // The selected file is uploaded with the song name passed as its title.
        StartCoroutine(uploadFileFromUnity(
            _item.FilePath,
            text));
    }
    private void Reselect()
    {
        AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
        // This returns to the list panel and keeps the current selection in _item.
        _view.SelectObj.SetActive(true);
        _view.UploadObj.SetActive(false);
    }
}
