// Stand-in for the YouTube video resolver: reads the video id out of a YouTube link for real; can't reach YouTube, so a "resolved" video is its watch page URL
using System.Text.RegularExpressions;
using UnityEngine;

public class YoutubeVideo : MonoBehaviour
{
    const string WatchURL = "http://youtube.com/watch?v=";

    // youtu.be/ID、youtube.com/watch?...v=ID、/embed/ID、/v/ID、/live/ID、/shorts/ID；ID 為 11 個字元
    static readonly Regex s_IdPattern = new Regex(
        @"(?:youtu\.be/|youtube(?:-nocookie)?\.com/(?:watch\?(?:[^#]*&)?v=|embed/|v/|live/|shorts/))([\w-]{11})(?![\w-])",
        RegexOptions.IgnoreCase);

    public string GetYoutubeID(string url)
    {
        Match match = s_IdPattern.Match(url);
        return match.Success ? match.Groups[1].Value : string.Empty;
    }

    public bool NormalizeURL(string url, out string normalizedURL)
    {
        string id = GetYoutubeID(url);
        normalizedURL = id.Length > 0 ? WatchURL + id : null;
        return normalizedURL != null;
    }

    public string RequestVideo(string urlOrId, int quality)
    {
        if (string.IsNullOrEmpty(urlOrId))
            return urlOrId;
        string id = GetYoutubeID(urlOrId);
        return WatchURL + (id.Length > 0 ? id : urlOrId);
    }

    public string RequestStreamVideo(string videoID)
    {
        return RequestVideo(videoID, 0);
    }
}
