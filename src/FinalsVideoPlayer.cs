/*
 * Plays YouTube videos through a MediaPlayerCtrl drawn in a RawImage, either from a given link or
 * from ads in a table filtered by platform. InitOnce must run first, because it sets the player's
 * first-frame, end and error callbacks with plain assignment and records the target rect;
 * InitOnce_Advertise then adds handlers that queue the next ad three seconds after an end or an
 * error. Every play path goes through Process_YoutubeVideo, which resets the player, resolves a
 * stream URL in a background delegate call and polls it each frame. _playRequest is a counter
 * shared by ResetVideo and that coroutine, so a late lookup cannot start playback after a newer
 * reset.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FinalsVideoPlayer : MonoBehaviour, IGameListener
{
    #region UI
    public GameObject ic_GameObject;
    public RawImage ic_BackImage;
    public YoutubeVideo ic_Youtube;
    public MediaPlayerCtrl ic_MediaPlayer;
    public RawImage ic_VideoImage;
    public Button VideoClick;
    /// <summary>
    /// Size of the player's rect, captured at the end of InitOnce; the first-frame callback fits
    /// the video into it.
    /// </summary>
    private Rect _VideoRect;
    #endregion

    #region Data
    private R_VideoAD _adData;
    #endregion

    /// <summary>
    /// Set only by InitOnce_Advertise, so OnDestroy removes the two listeners only when they were
    /// actually added.
    /// </summary>
    private bool HasListener = false;
    /// <summary>
    /// Position in _adlist of the current ad, read and moved by NowVideo, AdvertisePlay, PreVideo
    /// and NextVideo.
    /// </summary>
    private int adIndex;
    /// <summary>
    /// Incremented by every ResetVideo; a running coroutine compares its captured copy with this to
    /// tell whether it is still the latest request.
    /// </summary>
    private int _playRequest;

    private void Awake()
    {
        
    }

    private void OnDestroy()
    {
        if(HasListener)
        {
            CommonObject<ClientListener>.Object.RemoveListener(this, ClientObserver.FinalMovie);
            CommonObject<ClientListener>.Object.RemoveListener(this, ClientObserver.DownloadList);
        }
    }

    public void InitOnce()
    {
        // The image starts hidden and is shown only when a first frame arrives, so a loading or
        // failed video shows nothing.
        var raw = ic_MediaPlayer.GetComponent<RawImage>();
        raw.enabled = false;
        ic_MediaPlayer.OnVideoFirstFrameReady = () =>
        {
            Debug.Log(string.Format("影片準備好了：W={0}  H={1}", ic_MediaPlayer.GetVideoWidth(), ic_MediaPlayer.GetVideoHeight()));
            {
                //計算影片長寬比
                int width = ic_MediaPlayer.GetVideoWidth();
                int height = ic_MediaPlayer.GetVideoHeight();
                float w_h = width / (float)height;

                //計算 RawImage 的長寬比
                float RawWidth = _VideoRect.width;
                float RawHeight = _VideoRect.height;

                float Raw_w_h = (float)RawWidth / (float)RawHeight;
                Debug.Log(string.Format("影片畫面：W={0}  H={1}", RawWidth, RawHeight));

                raw.enabled = true;
                // Fits the video by shrinking one axis: with a 1600x900 rect (1.78) and a 4:3
                // video (1.33), scaleX = 1.33 / 1.78 ≈ 0.75, so the picture is 1200 wide; a 2:1
                // video takes the else branch with scaleY ≈ 0.89.
                if (Raw_w_h >= w_h)
                {
                    float scaleX = w_h / Raw_w_h;
                    float scaleY = 1;
                    ic_MediaPlayer.GetComponent<RectTransform>().localScale = new Vector3(scaleX, scaleY);
                }
                else
                {
                    float scaleX = 1;
                    float scaleY = Raw_w_h / w_h;
                    ic_MediaPlayer.GetComponent<RectTransform>().localScale = new Vector3(scaleX, scaleY);
                }

            }
        };
        ic_MediaPlayer.OnEnd = () =>
        {
            Debug.Log("影片結束");
            ic_MediaPlayer.Stop();
            ic_MediaPlayer.UnLoad();

            System.GC.Collect();
        };
        ic_MediaPlayer.OnVideoError = (MediaPlayerCtrl.MEDIAPLAYER_ERROR errorCode, MediaPlayerCtrl.MEDIAPLAYER_ERROR errorCodeExtra) =>
        {
            Debug.LogError(string.Format("影片錯誤：errorCode={0}  errorCodeExtra={1}", errorCode, errorCodeExtra));

            raw.enabled = false;

            ic_MediaPlayer.Stop();
            ic_MediaPlayer.UnLoad();
            System.GC.Collect();
        };
        var rectTransform = ic_MediaPlayer.GetComponent<RectTransform>();
        _VideoRect = rectTransform.rect;
    }

    public void InitOnce_Advertise()
    {
        HasListener = true;
        CommonObject<ClientListener>.Object.AddListener(this, ClientObserver.FinalMovie);
        CommonObject<ClientListener>.Object.AddListener(this, ClientObserver.DownloadList);

        _adlist.Clear();
        // Only table rows whose Platform equals 2 become ads.
        int Platform = 2;
        PlayerControl.CurrentControl.Send_AskDownloadMission();

        List<R_VideoAD> data = TableData.GetList<R_VideoAD>();
        for (int i = 0; i < data.Count; i++)
        {
            if (data[i].Platform == Platform)
            {
                _adlist.Add(data[i]);
            }        
        }
        
        //預設為播完一輪後再開始撥放，所以索引值補1
        adIndex = _adlist.Count - 1;

        //播放完畢
        ic_MediaPlayer.OnEnd += () =>
        {
            // End and error both chain to the next ad after a delay, so the ads loop; with adIndex
            // starting at Count - 1, the first step wraps to index 0.
            StartCoroutine(PlayAdvertise_WaitSeconds());
        };
        ic_MediaPlayer.OnVideoError += (MediaPlayerCtrl.MEDIAPLAYER_ERROR errorCode, MediaPlayerCtrl.MEDIAPLAYER_ERROR errorCodeExtra) =>
        {
            StartCoroutine(PlayAdvertise_WaitSeconds());
        };

    }

    private List<R_VideoAD> _adlist= new List<R_VideoAD>();

    /// <summary>
    /// 目前的廣告影片
    /// </summary>
    public R_VideoAD NowVideo
    {
        get { return _adlist[adIndex]; }
    }

    #region Play
    /// <summary>
    /// 正常撥放影片
    /// </summary>
    /// <param name="sourceVideoUrl">影片來源</param>
    public void Play(string sourceVideoUrl)
    {
        // A null or empty source only clears the player instead of starting a lookup.
        if(string.IsNullOrEmpty(sourceVideoUrl))
        {
            ResetVideo();
        }
        else
        {
            App.Behaviour.StartCoroutine(Process_YoutubeVideo(sourceVideoUrl));
        }
    }

    /// <summary>
    /// 撥放廣告
    /// </summary>
    public void AdvertisePlay()
    {
        if (_adlist.Count <= 0)
        {
            _adData = null;
            return;
        }
            
        // Random.Range with int bounds excludes the upper bound, so any index from 0 to Count - 1
        // can be picked.
        adIndex = UnityEngine.Random.Range(0, _adlist.Count);
        _adData = _adlist[adIndex];

        App.Behaviour.StartCoroutine(Process_YoutubeVideo(_adData.youtube));
    }

    /// <summary>
    /// 播放上一部廣告
    /// </summary>
    public void PreVideo()
    {
        if (_adlist.Count <= 0)
        {
            _adData = null;
            return;
        }

        // Wraps backwards: with 3 ads, index 0 becomes 3 and then 2.
        if (adIndex == 0)
        {
            adIndex = _adlist.Count;
        }
        adIndex--;
        _adData = _adlist[adIndex];
        App.Behaviour.StartCoroutine(Process_YoutubeVideo(_adData.youtube));
    }

    /// <summary>
    /// 播放下一部廣告
    /// </summary>
    public void NextVideo()
    {
        if(_adlist.Count <= 0)
        {
            _adData = null;
            return;
        }

        adIndex++;
        // Wraps forwards: with 3 ads, index 2 becomes 3 and then 0.
        if (adIndex >= _adlist.Count)
        {
            adIndex = 0;
        }
        _adData = _adlist[adIndex];
        App.Behaviour.StartCoroutine(Process_YoutubeVideo(_adData.youtube));
    }

    /// <summary>
    /// 3秒後，撥放下一部廣告
    /// </summary>
    private IEnumerator PlayAdvertise_WaitSeconds()
    {
        yield return new WaitForSeconds(3f);
        NextVideo();
    }

    public void ResetVideo()
    {
        // A stream lookup still pending from before this reset is dropped when it resolves.
        _playRequest++;
        ic_MediaPlayer.Stop();
        ic_MediaPlayer.UnLoad();
        // Disabling the component and clearing the file name leave it idle until
        // Process_YoutubeVideo enables and loads it again.
        ic_MediaPlayer.enabled = false;
        ic_MediaPlayer.m_strFileName = null;

        var raw = ic_MediaPlayer.GetComponent<RawImage>();
        raw.enabled = false;
    }

    /// <summary>
    /// 取得影片串流網址並撥放
    /// </summary>
    /// <param name="aVideoUrl">影片來源</param>
    /// <returns></returns>
    private IEnumerator Process_YoutubeVideo(string aVideoUrl)
    {
        ResetVideo();
        int request = _playRequest;

        CommonObject<ClientListener>.Object.Send(ClientObserver.FinalBanner);

        if (!string.IsNullOrEmpty(aVideoUrl))
        {
            string videoUrl = null;
            // Runs off the main thread and tries the stream URL first, then a 720 request if that
            // is empty or throws; exceptions are swallowed, so a failure only leaves videoUrl
            // null.
            System.Action action = () =>
            {
                string videoID = ic_Youtube.GetYoutubeID(aVideoUrl);
                if (!string.IsNullOrEmpty(videoID))
                {
                    try
                    {
                        videoUrl = ic_Youtube.RequestStreamVideo(videoID);
                    }
                    catch
                    {
                    }
                    if (string.IsNullOrEmpty(videoUrl))
                    {
                        try
                        {
                            videoUrl = ic_Youtube.RequestVideo(videoID, 720);
                        }
                        catch
                        {
                        }
                    }
                }

                Debug.Log(string.Format("videoID={0}  videoUrl={1}", videoID, videoUrl));
            };

            // BeginInvoke runs the lookup asynchronously, and the loop below yields one frame at a
            // time until it completes.
            var asyncResult = action.BeginInvoke(null, null);
            if (asyncResult != null)
            {
                while (asyncResult.IsCompleted == false)
                    yield return null;
                action.EndInvoke(asyncResult);
                // A reset or a newer play request happened during the lookup, so this result is
                // dropped.
                if (request != _playRequest)
                    yield break;

                // Play From Url.
                if (string.IsNullOrEmpty(videoUrl) == false)
                {
                    // Unity's bool check on an object is false for a destroyed component, so this
                    // stops if the player was destroyed during the lookup.
                    if (false == ic_MediaPlayer)
                        yield break;
                    ic_MediaPlayer.enabled = true;
                    ic_MediaPlayer.Load(videoUrl);
                    ic_MediaPlayer.Play();
                }
                else
                {
                    // Calls the error handler directly; it hides the image and, once the advertise
                    // handlers are attached, also schedules the next ad.
                    ic_MediaPlayer.OnVideoError(MediaPlayerCtrl.MEDIAPLAYER_ERROR.MEDIA_ERROR_UNKNOWN, MediaPlayerCtrl.MEDIAPLAYER_ERROR.MEDIA_ERROR_UNKNOWN);
                }
            }
            else
            {
                MessageDialog.Show("影片處理過程中有問題");
            }
        }
    }
    #endregion

    #region IGameListener
    void IGameListener.OnMessage(int observer)
    {
        
    }
    #endregion
}
