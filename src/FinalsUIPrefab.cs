/*
 * Holds the scene references for the finals screen, grouped by inspector headers, which FinalsUI
 * reads and wires in its Create. Its one piece of behaviour is set up in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class FinalsUIPrefab : MonoBehaviour
{
    [Header("跑馬燈")]
    public FinalsMarquee ic_Marquee;
    [Header("影片音效開關")]
    public Toggle ic_SoundOn;
    [Header("影片區")]
    public FinalsVideoPlayer ic_LiveVideo;
    public FinalsVideoPlayer ic_AdvertiseVideo;
    public FinalBanner Banner;
    public Button LeftBtn;
    public Button RightBtn;
    public Text VideoNote;
    [Header("選單")]
    public GameObject ic_Menu;
    public CurrencySystem ic_Currency;
    [Header("下注")]
    public FinalsBet ic_BetUI;
    public FinalsRatingRankView ic_RankView;
    public Button ic_GQInfo;
    public GameObject ic_CallOutWait;

    [Header("彈幕")]
    public FinalsBarrageInput ic_BarrageInput;
    [Header("視訊通話")]
    public FinalsCallout ic_CallOut;
    [Header("應援")]
    public FinalsSup ic_SupUI;
    public FinalsSupRank ic_SupRank;
    [Header("儲值")]
    public GameObject StoreObj;
    [Header("下方功能按鈕")]
    public Button ic_AD;
    public Button ic_Barrage;
    public Button ic_SupHelp;
    private void Awake()
    {
        ic_SoundOn.onValueChanged.AddListener(delegate (bool isOn)
        {
            // While the sound toggle is on, the Image on the toggle graphic's parent is disabled;
            // turning the toggle off shows that Image again.
            ic_SoundOn.graphic.transform.parent.GetComponent<Image>().enabled = !isOn;
        });
    }
}
