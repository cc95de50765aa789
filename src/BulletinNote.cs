/*
 * Scroll-list cell for one bulletin: when the list assigns it an index, it reads the description,
 * URL and link kind from the Bulletin component three parents up, and shows a link button only if
 * a URL exists. Clicking the link opens an in-app web view when the link kind is 1, and otherwise
 * hands the URL to the system browser. The web view is fetched once from a shared object and then
 * reused; GetBack hides and tears it down, clears MapManager's back hook and restores BulletinUI's
 * back button.
 */
using UnityEngine;
using UnityEngine.UI;
using Kogarasi.WebView;

public class BulletinNote: MonoBehaviour
{
    public Bulletin UpperObj;
    public Text Description;
    public Button URLLinker;
    public Text URLLinkerTxt;

    public LoopVerticalScrollRect rect;

    public Button WebViewRtn;
    private WebViewCallbackTest m_callback = null;
    private WebViewBehavior webview;


    const ushort STRING_384 = 384; // 前往連結

    public void ScrollCellIndex(int idx)
    {
        UpperObj = gameObject.transform.parent.parent.parent.GetComponent<Bulletin>();
        Description.text = UpperObj.BulletinDesc;

        if (!string.IsNullOrEmpty(UpperObj.BulletinURL))
        {
            // Removing before adding keeps a reused cell from stacking GoURL handlers, so one
            // click fires it once.
            URLLinker.onClick.RemoveListener(GoURL);
            URLLinker.onClick.AddListener(GoURL);
            URLLinker.gameObject.SetActive(true);
            URLLinker.gameObject.transform.SetParent(Description.gameObject.transform.parent);

            URLLinkerTxt.text = R_String.Get(STRING_384);
        }
        else
        {
            URLLinker.gameObject.transform.SetParent(Description.gameObject.transform);
            URLLinker.gameObject.SetActive(false);
        }
    }

    private void GoURL()
    {
        if (UpperObj.LinkKind == 1)
        {
            OpenWebView(UpperObj.BulletinURL);
        }
        else
        {
        Application.OpenURL(UpperObj.BulletinURL);
        }

        AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
    }

    void GetBack()
    {
        if (webview != null)
        {
            webview.SetVisibility(false);
            webview.OnDestroy();
            MapManager.Instance.WebViewBack = null;
            UIStation.Class<BulletinUI>().ResetBtn();
        }

        AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
    }

    void OpenWebView(string url)
    {
        if (webview != null)
        {
            webview.Awake();
            webview.LoadURL(url);
            webview.SetVisibility(true);
            webview.setCallback(m_callback);
            webview.SetMargins(0, MapManager.Instance.TopDist, 0, 0);

            // Registers GetBack as the app-level back action so a back press closes the web view;
            // GetBack sets it to null again.
            MapManager.Instance.WebViewBack = GetBack;

            WebViewRtn.onClick.RemoveAllListeners();
            WebViewRtn.onClick.AddListener(GetBack);
        }
        else
        {
            // The first open creates the callback and finds the WebViewBehavior; later opens reuse
            // both, calling Awake again before loading the URL.
            m_callback = new WebViewCallbackTest();

            webview = App.goObjects.GetComponent<WebViewBehavior>();

            webview.Awake();
            webview.LoadURL(url);
            webview.SetVisibility(true);
            webview.setCallback(m_callback);
            webview.SetMargins(0, MapManager.Instance.TopDist, 0, 0);

            MapManager.Instance.WebViewBack = GetBack;

            WebViewRtn.onClick.RemoveAllListeners();
            WebViewRtn.onClick.AddListener(GetBack);
        }
    }
}
