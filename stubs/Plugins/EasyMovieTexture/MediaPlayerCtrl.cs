// Stand-in for Easy Movie Texture (MediaPlayerCtrl): the movie player; decodes nothing, keeps its state and seek position, reports the first frame on the frame after a file is set, and ends a playing video after a few seconds of the engine's clock
using UnityEngine;

public class MediaPlayerCtrl : MonoBehaviour
{
    public enum MEDIAPLAYER_STATE
    {
        NOT_READY,
        PLAYING,
        PAUSED,
        STOPPED,
    }

    public enum MEDIAPLAYER_ERROR
    {
        MEDIA_ERROR_UNKNOWN,
    }

    public enum MEDIA_SCALE
    {
        SCALE_X_TO_Y,
        SCALE_Y_TO_X,
    }

    public delegate void VideoEnd();
    public delegate void VideoError(MEDIAPLAYER_ERROR errorCode, MEDIAPLAYER_ERROR errorCodeExtra);
    public delegate void VideoFirstFrameReady();

    // 沒有畫面的影片播放幾毫秒後結束
    const int Duration = 3000;

    public string m_strFileName;
    public GameObject[] m_TargetMaterial;
    public MEDIA_SCALE m_ScaleValue;

    public VideoEnd OnEnd;
    public VideoError OnVideoError;
    public VideoFirstFrameReady OnVideoFirstFrameReady;

    MEDIAPLAYER_STATE m_CurrentState = MEDIAPLAYER_STATE.NOT_READY;
    string m_strLoaded;
    int m_iSeek;

    // 設定了新檔名就當作已載入並自動播放；播放中隨時間前進，播完即停並通知結束
    void Update()
    {
        if (m_CurrentState == MEDIAPLAYER_STATE.PLAYING && m_strLoaded != null && m_strFileName == m_strLoaded)
        {
            m_iSeek += (int)(Time.deltaTime * 1000);
            if (m_iSeek < Duration)
                return;
            m_CurrentState = MEDIAPLAYER_STATE.STOPPED;
            if (OnEnd != null)
                OnEnd();
        }
        if (string.IsNullOrEmpty(m_strFileName) || m_strFileName == m_strLoaded)
            return;
        m_strLoaded = m_strFileName;
        m_iSeek = 0;
        m_CurrentState = MEDIAPLAYER_STATE.PLAYING;
        if (OnVideoFirstFrameReady != null)
            OnVideoFirstFrameReady();
    }

    public void Load(string strFileName)
    {
        m_strFileName = strFileName;
        m_strLoaded = null;
    }

    public void UnLoad()
    {
        m_CurrentState = MEDIAPLAYER_STATE.NOT_READY;
    }

    public void Play()
    {
        m_CurrentState = MEDIAPLAYER_STATE.PLAYING;
    }

    public void Pause()
    {
        m_CurrentState = MEDIAPLAYER_STATE.PAUSED;
    }

    public void Stop()
    {
        m_CurrentState = MEDIAPLAYER_STATE.STOPPED;
    }

    public MEDIAPLAYER_STATE GetCurrentState()
    {
        return m_CurrentState;
    }

    public void SeekTo(int iSeek)
    {
        m_iSeek = iSeek;
    }

    public int GetSeekPosition()
    {
        return m_iSeek;
    }

    /// <summary>
    /// Always gives 0 in this stub, as do the width and height below, while Update still ends
    /// playback after Duration ms; the plugin reports the loaded video's length and size.
    /// </summary>
    public int GetDuration()
    {
        return 0;
    }

    public int GetVideoWidth()
    {
        return 0;
    }

    public int GetVideoHeight()
    {
        return 0;
    }

    public void SetVolume(float fVolume)
    {
    }

    public void Resize()
    {
    }
}
