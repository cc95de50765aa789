// Stand-in for Kogarasi Unity-Webview: the plug-in's sample callback, which logs page loads
using Kogarasi.WebView;
using UnityEngine;

public class WebViewCallbackTest : IWebViewCallback
{
    public void onLoadStart(string url)
    {
        Debug.Log("call onLoadStart : " + url);
    }

    public void onLoadFinish(string url)
    {
        Debug.Log("call onLoadFinish : " + url);
    }
}
