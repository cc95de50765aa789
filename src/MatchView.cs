/*
 * Holds the inspector-assigned references of the match screen, grouped by header. MatchUI.Create
 * reads them to reach the marquee, barrage, voting, doll, store, video and cover-ad parts.
 */
using UnityEngine;
using UnityEngine.UI;

public class MatchView : MonoBehaviour
{
    [Header("左排按鈕")]
    public Button SettingBtn;
    public Button ChatBtn;

    [Header("上排顯示")]
    public MatchMarquee Marquee;
    public Text ViewerText;

    public CurrencySystem _currency;

    [Header("應援")]
    public MatchSupFastPrefab SupHelpFastUI;

    [Header("設定")]
    public MatchSettingPrefab SettingUI;

    [Header("彈幕")]
    public MatchBarrageInputPrefab BarrageInputUI;
    public MatchBarrageOutputPrefab BarrageOutputUI;

    [Header("投票")]
    public VotingPrefabSimple VotingUI;
    public GameObject ImageMask;
    public Text VoteText;

    [Header("公仔")]
    public MatchDollPrefab DollUI;

    [Header("儲值")]
    public GameObject StoreObj;
    //影片
    [Header("影片")]
    public RawImage VideoPic;
    /// <summary>
    /// MatchUI drives this player and uses Youtube to turn the stream URL into a playable address.
    /// </summary>
    public MediaPlayerCtrl MediaPlayer;
    public YoutubeVideo Youtube;

    [Header("蓋台廣告")]
    public MatchADUI MatchADUI;
}
