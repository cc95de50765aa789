/*
 * Plays a YouTube-sourced video ad inside the game. Init stores the web link, shows a thumbnail
 * and starts a coroutine that gets a playable URL and sets the media player's callbacks. PlayMovie
 * starts playback and tweens the player into a rotated, enlarged full-screen pose. When the video
 * ends, the pose is reversed, the player is unloaded and EndEvent and Send_WatchAD fire. Any error
 * or missing URL raises FailEvent instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;

public class MovieInfo : MonoBehaviour
{
    [HeaderAttribute("影片")]
    public GameObject Youtube;
    public Button YoutubeBtn;
    public GameObject VideoPic;
    public RawImage ShowPic;

    public ADAsk _ask;
    public Action EndEvent;
    public Action FailEvent;
    private MediaPlayerCtrl _ctrl;

    string url;
    /// <summary>
    /// The fallback link. Init replaces it only when the data has a non-empty youtube field, so a
    /// link from an earlier Init stays in use otherwise.
    /// </summary>
    string Link = "http://www.youtube.com/watch?v=Xa1bC2dE3fG";
    string WebLink;
    private bool GetUrl;

    /// <summary>
    /// Start and end poses for the full-screen tweens. The end pose turns the player a quarter turn
    /// on z, scales it 1.8 by 1.6 and moves it down.
    /// </summary>
    Vector3
        startPos = new Vector3(0, -202.5f, 0),
        endPos = new Vector3(0, -560, 0),
        startRot = new Vector3(0, 0, 0),
        endRot = new Vector3(0, 0, -90),
        startScale = new Vector3(1f, 1f, 0),
        endScale = new Vector3(1.8f, 1.6f, 0);

    /// <summary>
    /// False after Init, so the first decoded frame pauses the preloaded video. PlayMovie sets it
    /// true so playback continues.
    /// </summary>
    bool playMode;

    private void Awake()
    {
        _ctrl = Youtube.GetComponent<MediaPlayerCtrl>();
        Youtube.SetActive(false);
    }

    public void Init(R_VideoAD LinkData)
    {
        playMode = false;
        WebLink = LinkData.weburl;

        if (!string.IsNullOrEmpty(LinkData.youtube))
            Link = LinkData.youtube;

        Youtube.SetActive(true);
        VideoPic.SetActive(true);
        string videoId = CommonObject<YoutubeVideo>.Object.GetYoutubeID(Link);
        // The player stays disabled until the coroutine has set up its callbacks and file name.
        _ctrl.enabled = false;
        StartCoroutine(Process_YoutubeVedio());

        if (!string.IsNullOrEmpty(videoId))
            ShowPic.LoadYoutubeHDSprite(videoId);
    }

    public void PlayMovie()
    {
        playMode = true;
        AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
        VideoPic.gameObject.SetActive(false);
        _ctrl.Play();
        FullScreen();
    }

    void FullScreen()
    {
        uTools.uTweenPosition.Begin(Youtube, startPos, endPos, 0.2f);
        uTools.uTweenRotation.Begin(Youtube, startRot, endRot, 0.2f);
        uTools.uTweenScale.Begin(Youtube, startScale, endScale, 0.2f);
    }

    void EndScreen()
    {
        uTools.uTweenPosition.Begin(Youtube, endPos, startPos, 0.2f);
        uTools.uTweenRotation.Begin(Youtube, endRot, startRot, 0.2f);
        uTools.uTweenScale.Begin(Youtube, endScale, startScale, 0.2f);
    }

    // 影片
    IEnumerator Process_YoutubeVedio()
    {
        _ctrl.enabled = true;
        GetUrl = false;
        RequestVideo();

        // RequestVideo sets GetUrl before it returns, so this loop exits on its first check.
        while (!(GetUrl))
        {
            yield return null;
        }

        if (url != null)
        {

            if (!string.IsNullOrEmpty(Link))
            {
                _ctrl.OnVideoFirstFrameReady = () =>
                {
                    // The target image becomes visible only once a frame exists. Volume is 1 or 0,
                    // following the music preference.
                    _ctrl.m_TargetMaterial[0].GetComponent<RawImage>().color = Color.white;
                    _ctrl.SetVolume(SystemPreference.Self.MusicIsOn ? 1 : 0);

                    if (!playMode)
                    {
                        _ctrl.Pause();
                    }
                };

                // On completion the player is tweened back, rewound and unloaded. After that,
                // EndEvent fires and the server is told the ad was watched.
                _ctrl.OnEnd = () =>
                {
                    EndScreen();
                    _ctrl.Stop();
                    _ctrl.SeekTo(0);
                    _ctrl.UnLoad();
                    GC.Collect();
                    Youtube.SetActive(false);
                    if (EndEvent != null)
                        EndEvent();
                    PlayerControl.CurrentControl.Send_WatchAD();
                };

                _ctrl.OnVideoError = (_, __) =>
                {
                    _ctrl.Stop();
                    _ctrl.UnLoad();
                    GC.Collect();
                    // The map manager is told to remove the failing video before the failure is
                    // reported.
                    MapManager.Instance.ErrorVideoRemove();
                    if (FailEvent != null)
                        FailEvent();
                };

                // Old listeners are cleared first, so repeated Init calls don't stack VideoClick
                // handlers.
                YoutubeBtn.onClick.RemoveAllListeners();
                YoutubeBtn.onClick.AddListener(VideoClick);

                // The file name is set before the player is enabled, so the player starts with
                // this URL.
                _ctrl.m_strFileName = url;
                VideoPic.gameObject.SetActive(false);
                _ctrl.enabled = true;
            }
            else
            {
                _ctrl.Stop();
                _ctrl.UnLoad();
                GC.Collect();
                MapManager.Instance.ErrorVideoRemove();
                if (FailEvent != null)
                    FailEvent();
            }
        }
        // 沒取到影片
        else
        {
            // No URL came back, so the player image is hidden and the failure is reported.
            _ctrl.m_TargetMaterial[0].GetComponent<RawImage>().color = Color.clear;
            if (FailEvent != null)
                FailEvent();
        }

    }

    void VideoClick()
    {
        Application.OpenURL(WebLink);
    }

    void RequestVideo()
    {
        string videoId = CommonObject<YoutubeVideo>.Object.GetYoutubeID(Link);
        // The stream URL is requested at the user's chosen video quality.
        url = CommonObject<YoutubeVideo>.Object.RequestVideo(videoId, SystemPreference.Self.VideoQuality);
        GetUrl = true;
    }

}
