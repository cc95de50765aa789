/*
 * Holds the login screen's UI references, set in the Inspector: server dropdown, account fields,
 * login buttons, terms controls, screen mask, video player and version label. It also keeps the
 * video's target image square whenever its layout is resized.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoginFM : MonoBehaviour
{

    [Header("LOGO")]
    public RawImage ic_Background;

    [Header("遊戲伺服器列表")]
    public GameObject page_GameIP;
    public Dropdown ic_SelectIP;

    [Header("自設帳號")]
    public GameObject page_Account;
    public InputField ic_Account;
    public InputField ic_Password;

    [Header("登入")]
    public Button ic_UserLogin;
    public Button ic_FacebookLogin;

    [Header("條款Toggle")]
    public Button ic_Terms_Button;
    public Toggle ic_Terms_Toggle;
    public Text ic_Terms_Text;

    [Header("遮畫面")]
    public GameObject ic_MaskScreen;

    [Header("條款UI")]
    public Message_02 ic_TermsUI;

    [Header("Youtube影片")]
    public Button ic_YoutubeSkip;
    public YoutubeVideo ic_YoutubeVideo;
    public RectTransform ic_YoutubeVideo_AdjustSize;
    public MediaPlayerCtrl ic_YoutubePlayer;

    [Header("版本")]
    public Text ic_Version;

    /// <summary>
    /// 調整影片比例，用正方形的幅寬
    /// </summary>
    void OnRectTransformDimensionsChange()
    {
        // Unity calls this when the RectTransform's size changes. It does nothing until both
        // references are set. The side of the square is the smaller of the adjust object's local x
        // and y, so (800, 450) gives a 450 by 450 target. The size goes to the RectTransform on
        // the player's first target material object.
        if (ic_YoutubeVideo_AdjustSize && ic_YoutubePlayer)
        {
            var src = ic_YoutubeVideo_AdjustSize.localPosition;
            var min = Mathf.Min(src.x, src.y);
            var rt = ic_YoutubePlayer.m_TargetMaterial[0].GetComponent<RectTransform>();
            rt.sizeDelta = new Vector2(min, min);
        }
    }
}
