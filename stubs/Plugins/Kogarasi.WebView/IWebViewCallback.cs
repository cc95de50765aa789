// Stand-in for Kogarasi Unity-Webview: what a web view reports about a page load
namespace Kogarasi.WebView
{
    public interface IWebViewCallback
    {
        void onLoadStart(string url);
        void onLoadFinish(string url);
    }
}
