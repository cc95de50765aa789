// Stand-in for Kogarasi Unity-Webview: the in-app web view; shows nothing and reports a page load at once
using Kogarasi.WebView;
using UnityEngine;

public class WebViewBehavior : MonoBehaviour
{
    IWebViewCallback m_Callback;

    public void Awake()
    {
    }

    public void OnDestroy()
    {
        m_Callback = null;
    }

    public void LoadURL(string url)
    {
        if (m_Callback != null)
        {
            m_Callback.onLoadStart(url);
            m_Callback.onLoadFinish(url);
        }
    }

    public void SetVisibility(bool state)
    {
    }

    public void SetMargins(int left, int top, int right, int bottom)
    {
    }

    public void setCallback(IWebViewCallback _callback)
    {
        m_Callback = _callback;
    }
}
