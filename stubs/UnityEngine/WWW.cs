// Stand-in for the Unity engine (UnityEngine): WWW — real HTTP and file:// through .NET on a worker thread
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Threading;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly string m_Url;
        volatile bool m_Done;
        byte[] m_Bytes = new byte[0];
        string m_Error;

        public WWW(string url) : this(url, null, null) { }

        public WWW(string url, byte[] postData) : this(url, postData, null) { }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            m_Url = url;
            var thread = new Thread(() => Fetch(postData, headers)) { IsBackground = true };
            thread.Start();
        }

        void Fetch(byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                using (var client = new WebClient())
                {
                    if (headers != null)
                        foreach (var h in headers) client.Headers[h.Key] = h.Value;
                    if (postData != null)
                    {
                        if (client.Headers[HttpRequestHeader.ContentType] == null)
                            client.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
                        m_Bytes = client.UploadData(m_Url, "POST", postData);
                    }
                    else
                        m_Bytes = client.DownloadData(m_Url);
                }
            }
            catch (WebException e)
            {
                var resp = e.Response as HttpWebResponse;
                m_Error = resp != null ? (int)resp.StatusCode + " " + resp.StatusDescription : e.Message;
            }
            catch (Exception e)
            {
                m_Error = e.Message;
            }
            m_Done = true;
        }

        public string error { get { return m_Done ? m_Error : null; } }

        public byte[] bytes { get { return m_Done ? m_Bytes : new byte[0]; } }

        public string text
        {
            get
            {
                if (!m_Done) return "";
                int bom = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(m_Bytes, bom, m_Bytes.Length - bom);
            }
        }

        public override bool keepWaiting { get { return !m_Done; } }

        public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }

        /// <summary>
        /// Does not stop the worker thread; Unity's Dispose aborts a request still in progress.
        /// </summary>
        public void Dispose() { }
    }
}
