/*
 * Runs the ad offer dialog. Awake connects the ad unit and the movie player to the same ready, end
 * and fail handlers, so every ad path ends in EndingAD or FailAD. Init sets up the asking state,
 * and Agree starts the ad kind chosen from the player's level. The handlers then switch the dialog
 * between waiting, playing, failed and finished states, sharing the main panel, the buttons and
 * the mask colour.
 */
using UnityEngine;
using UnityEngine.UI;

public class ADAsk : MonoBehaviour
{
    public GameObject main;
    public Text Title;
    public Text Desc;
    public Button NO;
    public Button OK;
    public Text Notxt;
    public Image Mask;

    /// <summary>
    /// The in-app video player used when ADKind is 3; its end and fail events are pointed at this
    /// component in Awake.
    /// </summary>
    public MovieInfo info;
    public bool ADShowing => OnAD;
    bool OnAD = false;

    /// <summary>
    /// The mask's colour from the prefab, taken in Awake. ReadyAD turns the mask black, and the
    /// waiting, fail and end states put this colour back.
    /// </summary>
    Color BGMask;

    ADStep _step;

    MobileADUnit ADUnit;
    /// <summary>
    /// Read only once, in Awake, from the player's level, so a level change later does not affect
    /// this dialog. 1 means an interstitial, 2 a reward-based video and 3 the in-app movie; Agree
    /// does nothing for any other value.
    /// </summary>
    byte ADKind;

    private void Awake()
    {
        ADUnit = new MobileADUnit();
        ADUnit.Start();
        ADUnit.ReadyEvent = ReadyAD;
        ADUnit.EndEvent = EndingAD;
        ADUnit.FailEvent = FailAD;
        // Closing the mobile ad runs Refuse, which hides the whole request UI.
        ADUnit.CloseEvent = Refuse;

        info.EndEvent = EndingAD;
        info.FailEvent = FailAD;

        NO.onClick.AddListener(Refuse);
        OK.onClick.AddListener(Agree);
        ADKind = R_Lv.GetADKind(PlayerControl.CurrentControl.PlayerData.Lv);
        BGMask = Mask.color;
    }

    public void Init()
    {
        _step = ADStep.Ask;
        Title.text = R_String.Get(826);
        Desc.text = R_String.Get(827);
        Notxt.text = R_String.Get(828);
        NO.gameObject.SetActive(true);
        OK.gameObject.SetActive(true);

        // For the in-app movie, the video is loaded into the player here so it is ready before the
        // user agrees.
        switch (ADKind)
        {
            case 3:
                var data = MapManager.Instance.GetVideoAD;
                info.Init(data);
                break;
        }
    }

    void Refuse()
    {
        UIStation.Class<AbRequestUI>().Hide();
    }
    void Agree()
    {
        switch (ADKind)
        {
            // Network ads show the waiting state until the ad unit raises its ready, end or fail
            // event.
            case 1:
                ADUnit.RequestInterstitial();
                WaitingAD();
                break;
            case 2:
                ADUnit.RequestRewardBasedVideo();
                WaitingAD();
                break;
            case 3:
                // The in-app movie has no load wait, so the playback layout is set up directly
                // before playing.
                ReadyAD();
                info.PlayMovie();
                break;
        }
    }

    public void ReadyAD()
    {
        OnAD = true;
        // The dialog panel is hidden and the mask goes black behind the playing ad. Every later
        // state restores the mask colour saved in Awake.
        main.SetActive(false);
        Mask.color = Color.black;
    }

    public void FailAD()
    {
        OnAD = false;
        _step = ADStep.End;
        main.SetActive(true);
        Title.text = R_String.Get(833);
        Desc.text = R_String.Get(834);
        Notxt.text = R_String.Get(832);
        NO.gameObject.SetActive(true);
        // Only the NO button stays, so the only way forward is to close the dialog.
        OK.gameObject.SetActive(false);
        Mask.color = BGMask;
    }

    public void WaitingAD()
    {
        Title.text = R_String.Get(826);
        Desc.text = R_String.Get(835);
        OK.gameObject.SetActive(false);
        // Both buttons are hidden, so the user has to wait for one of the ad unit's events.
        NO.gameObject.SetActive(false);
        Mask.color = BGMask;
    }

    public void EndingAD()
    {
        OnAD = false;
        _step = ADStep.End;
        main.SetActive(true);
        Title.text = R_String.Get(830);
        Desc.text = R_String.Get(831);
        Notxt.text = R_String.Get(832);
        NO.gameObject.SetActive(true);
        OK.gameObject.SetActive(false);

        // 等於觀看完成
        MapManager.Instance.SetADtime(PlayerControl.CurrentControl.ServerTime);
        Mask.color = BGMask;
    }
}
