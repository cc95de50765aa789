/*
 * Runs as a coroutine. With a server, it downloads the update list XML and then each listed file
 * into persistent storage, advancing Progress per file. It then loads the game tables and waits
 * for the loader to finish. The loading screen polls Text and Progress. Any failure sets IsAsk
 * with a message and pauses until AskAction clears it, and then the same step is retried.
 */
using System;
using System.Collections;
using System.IO;
using System.Xml;
using UnityEngine;

// 檔案更新: 依更新列表從檔案伺服器下載檔案, 完成後載入資料表 (FtpLoadingUI 輪詢顯示)
public class FileUpdate
{
    public string Text = string.Empty;
    public float Progress;
    // 詢問中(下載失敗時詢問重試)
    public bool IsAsk;
    public Action AskAction;
    public R_Message MessageData;

    private WWW _www;

    public IEnumerator Process(FileServerData server)
    {
        if (server != null)
        {
            string url = server.Url(GlobalPath.DIR_FILE_TARGET + "/");
            Text = "檢查更新";
            // Download loops until it succeeds, so _www holds a good response when this line
            // resumes.
            yield return Download(url + GlobalPath.UPDATE_LIST_XML);

            XmlDocument doc = new XmlDocument();
            doc.Load(new MemoryStream(_www.bytes));
            XmlNodeList files = doc.DocumentElement.SelectNodes("File");
            for (int i = 0; i < files.Count; i++)
            {
                string path = ((XmlElement)files[i]).GetAttribute("Path");
                Text = string.Format("下載檔案 {0}", path);
                yield return Download(url + path);

                string file = Path.Combine(Application.persistentDataPath, path);
                // Creates any subfolders named in the path before writing.
                GlobalPath.CreateDir(Path.GetDirectoryName(file));
                File.WriteAllBytes(file, _www.bytes);
                // Fraction of files done: after 3 of 4 files, Progress is 0.75.
                Progress = (float)(i + 1) / files.Count;
            }
        }

        Text = "載入資料表";
        string error;
        // 沒有下載過的資料表 (例如未選檔案伺服器) 與下載失敗一樣詢問重試
        while ((error = LoadTables()) != null)
        {
            yield return Ask(error);
        }
        // Waits one frame at a time until the loader reports it has finished.
        while (GameTableLoader.Instance.IsFinished == false)
        {
            yield return null;
        }
        // Progress is set to 1 only here, which marks the whole process as done, even when no
        // server was given.
        Progress = 1;
    }

    IEnumerator Download(string url)
    {
        while (true)
        {
            _www = new WWW(url);
            yield return _www;
            if (string.IsNullOrEmpty(_www.error))
            {
                yield break;
            }
            yield return Ask(string.Format("{0}: {1}", url, _www.error));
        }
    }

    string LoadTables()
    {
        try
        {
            GameTableLoader.Instance.Load();
            return null;
        }
        catch (IOException e)
        {
            // Only an IOException becomes a retry message; other exceptions propagate.
            return e.Message;
        }
    }

    // 下載失敗, 等待玩家按下重試
    IEnumerator Ask(string error)
    {
        Debug.LogError(error);
        Text = error;
        MessageData = new R_Message { Title = "更新", Msg1 = string.Format("下載失敗: {0}", error), Msg2 = "重試" };
        IsAsk = true;
        // The dialog's button must invoke AskAction; until then the loop yields every frame.
        AskAction = () => { IsAsk = false; };
        while (IsAsk)
        {
            yield return null;
        }
    }
}
