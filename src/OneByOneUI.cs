using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class OneByOneUI : UIController
{
    private OneByOneView _View;

    private MatchManager _Match;

    private const int PUBLISH_KIND_RECORD = 1;
    private const int PUBLISH_KIND_CHAT = 2;
    private const int PUBLISH_KIND_LIVE = 3;
    private const string END_CHAT = "Chat Live End";
    private const string END_LIVE = "Live End";
    private const string END_RECORD = "Video Record End";

    internal class Texinfo
    {
        internal int id;
        internal Texture tex;
        internal RenderTexture rtex;
    }

    Texture2D[] cam2D = new Texture2D[3];
    RenderTexture[] camera2D = new RenderTexture[3];
    Dictionary<int, Texinfo> dict = new Dictionary<int, Texinfo>();

    Texinfo used;
    RenderTexture rts;
    List<Texinfo> frees = new List<Texinfo>();
    bool waitDrop = false;

    string sid = string.Empty;
    string sinfo = string.Empty;

    bool isCreating = false;
    int dropnum = 0;
    int port = 32344;

    WebCamTexture webTex;
    Quaternion baseRotation;

    AndroidJavaObject chatObj
    {
        get
        {
            if (_chatObj == null)
            {
                _chatObj = new AndroidJavaObject("com.wanbantest.glviewlibrary.extend.ChatPublisher");
                _chatObj.Call("SetVideoSize", 1200, 900);
                _chatObj.Call("SetFrameCallback", this.gameObject.name, "onFrameApply");
                _chatObj.Call("SetTextureClip", 0, 0, 1200, 900, 1200, 900);
            }
            return _chatObj;
        }
        set { _chatObj = value; }

    }
    AndroidJavaObject _chatObj;

    bool isLive;

    //初始化一些UI界面
    protected override void Create()
    {
        _View = PrefabObject.GetComponent<OneByOneView>();

        _View.ic_StartBtn.onClick.AddListener(this.StartLive);
        _View.ic_StopBtn.onClick.AddListener(this.StopLive);
        EventHandler.OnShowForm = new System.Action(OnShowForm);
    }

    static string LIVE_ERR = "Err: ";
    static string LIVE_CREATE = "Create: ";
    static string LIVE_CREATE_ERR = "Create Err: ";
    static string LIVE_START = "Start: ";
    static string LIVE_START_ERR = "Start Err: ";
    static string LIVE_ACTIVE = "Active: ";
    static string LIVE_ACTIVE_TIMEOUT = "Active TimeOut: ";
    static string LIVE_RETRY = "Please retry";

    // Update is called once per frame
    void Update()
    {        
        if (dropnum > 0)
            sinfo = "drop frames: " + dropnum.ToString();

        if (waitDrop)
            OnPost();
    }

    void OnShowForm()
    {
        _Match = MatchManager.Instance;

        InitCamera();

        //chat
        _View.ic_StartBtn.gameObject.SetActive(true);
        _View.ic_StopBtn.gameObject.SetActive(false);
    }

    void OnHideForm()
    {
        if (webTex)
        {
            webTex.Stop();
            webTex = null;
        }

        chatObj.Call("endLive");

        waitDrop = false;
    }

    //推流
    private void StartLive()
    {
        try
        {
            //String ip, int sport, long chkCode
            chatObj.Call("startLiveWithCheckUnBlock", _Match.IP, port, _Match.ChkCode);

            dropnum = 0;
            sinfo = "chatting";
            
            _View.ic_StartBtn.gameObject.SetActive(false);
            _View.ic_StopBtn.gameObject.SetActive(true);
        }
        catch (Exception e)
        {
            sinfo = e.Message;
            CommonFunction.DebugError(sinfo);
        }

        frees.Clear();
        foreach (Texinfo info in dict.Values)
            frees.Add(info);
        waitDrop = true;
    }

    void InitCamera()
    {
        RenderShare.LogingUIisSet = true;

        if (rts != null)
        {
            rts.Release();
            UnityEngine.Object.Destroy(rts);
        }
        rts = new RenderTexture(640, 1136, 24);
        rts.name = "Cameratexture";

        UGUI.Hierarchies[2].canvas.gameObject.SetActive(true);
        UGUI.Hierarchies[2].camera.targetTexture = rts;
        UGUI.Hierarchies[2].camera.targetTexture.Create();
        UGUI.Hierarchies[2].camera.backgroundColor = new Color(0, 0, 0, 0);

        dict.Clear();
        frees.Clear();
        for (int i = 0; i < cam2D.Length; i++)
        {
            if (camera2D[i] != null)
            {
                camera2D[i].Release();
                UnityEngine.Object.Destroy(camera2D[i]);
            }
            camera2D[i] = new RenderTexture(640, 1136, 24);
            camera2D[i].filterMode = FilterMode.Point;
            camera2D[i].Create();


            Texinfo info = new Texinfo();
            IntPtr nativePtr = camera2D[i].GetNativeTexturePtr();
            info.id = nativePtr.ToInt32();
            info.tex = camera2D[i];
            info.rtex = camera2D[i];
            dict.Add(nativePtr.ToInt32(), info);
        }

#if !UNITY_EDITOR
        if (webTex)
        {
            webTex.Stop();
        }
        for (int i = 0; i < WebCamTexture.devices.Length; i++)
        {
            if (WebCamTexture.devices[i].isFrontFacing)
            {
                webTex = new WebCamTexture(WebCamTexture.devices[i].name, 1024, 768, 60);
                webTex.Play();

                baseRotation = _View.ic_CameraImg.transform.rotation;
                break;
            }
        }
#endif

        if (UGUI.Hierarchies[2].layers[0].transform.Find("RawImage"))
        {
            UGUI.Hierarchies[2].layers[0].transform.Find("RawImage").transform.localRotation = _View.ic_CameraImg.transform.localRotation;
            UGUI.Hierarchies[2].layers[0].transform.Find("RawImage").transform.localScale = _View.ic_CameraImg.transform.localScale;
            UGUI.Hierarchies[2].layers[0].transform.Find("RawImage").GetComponent<RawImage>().texture = webTex;
            _View.ic_CameraImg.texture = UGUI.Hierarchies[2].layers[0].transform.Find("RawImage").GetComponent<RawImage>().texture;
        }

        isLive = false;
    }

    void onFrameApply(string sid)
    {
        if (sid == END_CHAT) return;

        int id = int.Parse(sid);
        frees.Add(dict[id]);
        waitDrop = true;
    }

    void OnPost()
    {
        if (ChangeUsedTexture())
        {
            chatObj.Call("AddCameraFrame", used.id);
        }
        waitDrop = false;
    }

    bool ChangeUsedTexture()
    {
        if (frees.Count == 0)
        {
            dropnum++;
            return false;
        }

        used = frees[0];
        frees.RemoveAt(0);

        RenderTexture here = used.rtex;
        if (UGUI.Hierarchies[2].camera != null)
        {
            RenderTexture prev = UGUI.Hierarchies[2].camera.targetTexture;
            UGUI.Hierarchies[2].camera.targetTexture = here;
            UGUI.Hierarchies[2].camera.Render();
            UGUI.Hierarchies[2].camera.targetTexture = prev;
        }

        return true;
    }

    private void StopLive()
    {
        _View.ic_StartBtn.gameObject.SetActive(true);
        _View.ic_StopBtn.gameObject.SetActive(false);

        chatObj.Call("endLive");

        waitDrop = false;
    }
}
