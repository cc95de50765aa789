/*
 * Video ad quiz: InitAd loads the R_MatchAD table and wires the four answer buttons, then ShowADUI
 * shuffles the answers, shows a YouTube thumbnail and plays the resolved video. When the video
 * ends, the question appears and a one-second countdown starts. A click, or the timer reaching
 * zero, reports through Send_TV_Answer (0 right, 1 wrong, 2 timeout), shows a message and calls
 * CloseADUI, which resets state and calls MatchUI's PlayVideo. IsCountDown gates both the timer
 * and the buttons.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MatchADUI : MonoBehaviour
{
	[Header("題目")]
	public GameObject Q_Object;
    public Button[] AnsBtn = new Button[4];
    public Text[] AnsText = new Text[4];
	public Text Question;
    public Text TimeText;

	[Header("影片")]
	public GameObject Self;
    public RawImage VideoPic;
    public RawImage Video;
    public MediaPlayerCtrl MediaPlayer;
    public YoutubeVideo Youtube;
    public GameObject PreviewObj;

    public Text Message;
    
    [Header("光影")]
    public GameObject Correct;
    public GameObject Wrong;

    List<R_MatchAD> AdList = new List<R_MatchAD>();    
    R_MatchAD AdData;

    /// <summary>
    /// A shuffle of 1 to 4: entry k, minus one, is the text slot that receives answer k, with AnsA
    /// first.
    /// </summary>
    int[] randomArray = new int[4];

    byte MaxTime;
    byte dTime;
    float time_f;
    bool IsCountDown;
    Image[] BtnPic = new Image[4];
    string[] text_color = {"F6C6FFFF","9EFFD0FF", "FF7287FF"};
    bool VideoIsReady;
    string DowmloadUrl;
    AudioSource audioSource;    

    string VideoId;

    const int Message_767 = 767;
    const int Message_475 = 475;
    const int Message_476 = 476;
    const int Message_477 = 477;

    /// <summary>
    /// Must run before ShowADUI; a second call adds another listener to every button, so one click
    /// would answer twice.
    /// </summary>
    public void InitAd()
    {   
        AdList.Clear();
        AdList = TableData.GetList<R_MatchAD>();
        Self.SetActive(false);

        Message.text = R_String.Get(Message_767);
        AnsBtn[0].onClick.AddListener(()=>{ClickAns(0);});
        AnsBtn[1].onClick.AddListener(()=>{ClickAns(1);});
        AnsBtn[2].onClick.AddListener(()=>{ClickAns(2);});
        AnsBtn[3].onClick.AddListener(()=>{ClickAns(3);});

        BtnPic[0] = AnsBtn[0].transform.GetComponent<Image>();
        BtnPic[1] = AnsBtn[1].transform.GetComponent<Image>();
        BtnPic[2] = AnsBtn[2].transform.GetComponent<Image>();
        BtnPic[3] = AnsBtn[3].transform.GetComponent<Image>();
    }

    public void CloseADUI()
    {
        DowmloadUrl = string.Empty;
        dTime = 0;
        IsCountDown = false;
        AdData = null;
        MediaPlayer.Stop();
        MediaPlayer.m_strFileName = null;
        Self.gameObject.SetActive(false);
        UIStation.Class<MatchUI>().PlayVideo();
    }
    

    public void ShowADUI(byte idx)
    {
        // Each pick is redrawn until it differs from every earlier one, and setting j to 0
        // restarts the comparison from the first entry, so the result is a permutation of 1 to 4.
        for (int i = 0; i < 4; i++)
        {
            randomArray[i] = UnityEngine.Random.Range(1, 5);            
            for (int j = 0; j < i; j++)
            {
                while (randomArray[j] == randomArray[i])
                {                    
                    j = 0;
                    randomArray[i] = UnityEngine.Random.Range(1, 5);
                }
            }
        }

        int index = AdList.FindIndex(delegate (R_MatchAD it) { return it.ID == idx; });
        if (index >= 0)
        {
            AdData = AdList[index];
            Question.text = AdData.Content;
            // AnsA is the right answer, since ClickAns compares against it; for example,
            // randomArray {3,1,4,2} puts AnsA in AnsText[2] and AnsD in AnsText[1].
            AnsText[randomArray[0] - 1].text = AdData.AnsA;
            AnsText[randomArray[1] - 1].text = AdData.AnsB;
            AnsText[randomArray[2] - 1].text = AdData.AnsC;
            AnsText[randomArray[3] - 1].text = AdData.AnsD;
            // Sec is the countdown length in seconds, shown right away as two digits.
            MaxTime = AdData.Sec;
            dTime = MaxTime;
            TimeText.text = string.Format("{0:00}", dTime);
        }


        Self.SetActive(true);
        // The thumbnail and preview stay visible and the question stays hidden until the player
        // callbacks switch them.
        VideoPic.gameObject.SetActive(true);
        Video.gameObject.SetActive(false);
        Q_Object.SetActive(false);
        PreviewObj.SetActive(true);
        VideoId = Youtube.GetYoutubeID(AdData.Url);
        VideoPic.LoadYoutubeHDSprite(VideoId);
        InitVideo();
        
        // Resets every button to the neutral sprite and colour that a previous answer may have
        // changed.
        for (int i = 0; i < 4; i++)
        {
            BtnPic[i].LoadSprite("com_btn_001");
            AnsText[i].color = MatchSupFastPrefab.hexToColor(text_color[0]);
        }
    }

    void Update()
    {
        if (IsCountDown)
        {
             // Each full second decrements dTime and restarts the accumulator at 0.
             time_f += Time.deltaTime;
            if (time_f >= 1)
            {
                time_f = 0; 
                dTime--;
     
                // Reaching zero reports code 2 and closes the panel; the label update and tick
                // sound below still run for that last second.
                if (dTime == 0)
                {
                    IsCountDown = false;
                    
                    PlayerControl.CurrentControl.Send_TV_Answer(2, AdData.ID);                    
                    MessageDialog.Show(Message_477);
                    CloseADUI();
                   
                }
                TimeText.text = string.Format("{0:00}", dTime);                
                AudioClipManager.Instance.PlaySound(22);
            }
        }
    }

    void InitVideo()
    {        
        DowmloadUrl = string.Empty;
        MediaPlayer.Stop();
        MediaPlayer.m_strFileName = null;
        // Runs on App.Behaviour, so the coroutine does not depend on this component's own active
        // state.
        App.Behaviour.StartCoroutine(Process_YoutubeVideo());
    }

    IEnumerator Process_YoutubeVideo()
    {
        
        if (!string.IsNullOrEmpty(AdData.Url))
        {
            MediaPlayer.enabled = true;
            Action action = RequestVideo;
            // RequestVideo runs on a worker thread through BeginInvoke, and the coroutine polls it
            // once per frame so the UI keeps running; DowmloadUrl is read only after EndInvoke.
            IAsyncResult asyncResult = action.BeginInvoke(null, null);
            if (asyncResult != null)
            {
                while (!asyncResult.IsCompleted)
                {
                    yield return null;
                }

                action.EndInvoke(asyncResult);
                // With no URL nothing is loaded, so the end callback that shows the question does
                // not fire.
                if (!string.IsNullOrEmpty(DowmloadUrl))
                {
                    MediaPlayer.OnVideoFirstFrameReady = () =>
                    {
                        // On the first frame the video pauses while WaitTime keeps the preview up
                        // for 5 s, then hides it and plays.
                        App.Behaviour.StartCoroutine(WaitTime());  //全螢幕影片與預覽圖轉換的時間
                        VideoIsReady = true;
                    };

                    // The question and countdown appear only after playback ends, so clicks during
                    // the video are ignored.
                    MediaPlayer.OnEnd = () =>
                    {
                        Video.gameObject.SetActive(false);
                        VideoPic.gameObject.SetActive(true);
                        Q_Object.SetActive(true);
                        IsCountDown = true;
                    };

                    MediaPlayer.OnVideoError = (MediaPlayerCtrl.MEDIAPLAYER_ERROR errorCode, MediaPlayerCtrl.MEDIAPLAYER_ERROR errorCodeExtra) =>
                    {
                        // Makes the video surface transparent and logs both error codes.
                        MediaPlayer.m_TargetMaterial[0].GetComponent<RawImage>().color = Color.clear;
                        CommonFunction.DebugError(string.Format("影片錯誤：{0}, {1}", (int)errorCode, (int)errorCodeExtra));
                    };
                    Video.gameObject.SetActive(true);
                    MediaPlayer.Load(DowmloadUrl);
                }
            }
            else
            {
                MessageDialog.Show("影片處理過程中有問題");
            }
        }
        
    }


    IEnumerator WaitTime()
    {
        MediaPlayer.Pause();
        yield return new WaitForSeconds(5f);
        VideoPic.gameObject.SetActive(false);  
        PreviewObj.SetActive(false);
        MediaPlayer.Play();
    }


    void RequestVideo()
    {
        if (!string.IsNullOrEmpty(AdData.Url))
        {
            // Runs off the main thread and writes its result into the shared DowmloadUrl field.
            string VideoId = Youtube.GetYoutubeID(AdData.Url);
            if (!string.IsNullOrEmpty(VideoId))
            {
                DowmloadUrl = Youtube.RequestVideo(VideoId, SystemPreference.Self.VideoQuality);
            }
        }
    }

    void ClickAns(int idx)
    {
        // Ignores clicks before the video ends and after an answer is given, since IsCountDown is
        // cleared below.
        if (!IsCountDown) return;
        
        if (AnsText[idx].text == AdData.AnsA)
        {
            PlayerControl.CurrentControl.Send_TV_Answer(0, AdData.ID);
            App.Behaviour.StartCoroutine(SendCorrect());
            BtnPic[idx].LoadSprite("com_btn_002");
            AnsText[idx].color = MatchSupFastPrefab.hexToColor(text_color[1]);
        }
        else
        {
            PlayerControl.CurrentControl.Send_TV_Answer(1, AdData.ID);
            App.Behaviour.StartCoroutine(SendWrong());
            BtnPic[idx].LoadSprite("com_btn_019");
            AnsText[idx].color = MatchSupFastPrefab.hexToColor(text_color[2]);
            // On a wrong pick, the slot holding AnsA is also marked so the right answer shows.
            for (int i = 0; i < 4; i++)
            {
                if (AnsText[i].text == AdData.AnsA)
                {
                    BtnPic[i].LoadSprite("com_btn_002");
                    AnsText[i].color = MatchSupFastPrefab.hexToColor(text_color[1]);
                }
            }
        }
        // Also stops the timer, so Update reports no timeout while the 3 s effect plays.
        IsCountDown = false;
    }

    IEnumerator SendCorrect()
    {
        // A copy of Correct is placed under Self, 100 units below the centre, and destroyed after
        // 3 s, before the message and the close.
        GameObject light = GameObject.Instantiate(Correct); 
        light.transform.SetParent(Self.transform);
        light.SetActive(true);
        light.transform.localPosition = new Vector3(0, -100, 0);
        light.transform.localScale = Vector3.one;
        AudioClipManager.Instance.PlaySound(GlobalConst.soundCorrect);
        yield return new WaitForSeconds(3);
        GameObject.Destroy(light);
        MessageDialog.Show(Message_475); 
        CloseADUI();
    }

    IEnumerator SendWrong()
    {
        // Same sequence as SendCorrect, with the Wrong effect, the fail sound and message 476.
        GameObject light = GameObject.Instantiate(Wrong);
        light.transform.SetParent(Self.transform);
        light.SetActive(true);
        light.transform.localPosition = new Vector3(0, -100, 0);
        light.transform.localScale = Vector3.one;
        AudioClipManager.Instance.PlaySound(GlobalConst.soundFailed);
        yield return new WaitForSeconds(3);
        GameObject.Destroy(light);
        MessageDialog.Show(Message_476);
        CloseADUI();
    }

}
