/*
 * Runs the client start-up from a scene component. Start reads the game and file server lists from
 * XML files in StreamingAssets. If more than one file server is listed it shows FileIPUI;
 * otherwise it calls StartClient directly. StartClient runs a coroutine that waits for FileUpdate
 * to finish, creates the shared UIs, Login and IAP, and then passes control to PlayerControl's
 * server-select step. Awake publishes Instance so other code can read FileServerList or call
 * StartClient later.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;

// 啟動流程: 讀取伺服器列表, 檔案更新, 載入資料表, 進入登入畫面
public class GameLaunchTask : MonoBehaviour
{
    public static GameLaunchTask Instance { get; private set; }

    public List<GameServerData> GameServerList = new List<GameServerData>();
    public List<FileServerData> FileServerList = new List<FileServerData>();

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        foreach (XmlElement node in LoadXml(GlobalPath.GAME_IP_XML))
        {
            // GetAttribute returns an empty string when an attribute is missing, so a malformed
            // entry is added with a blank Name or IP rather than skipped.
            GameServerList.Add(new GameServerData { Name = node.GetAttribute("Name"), IP = node.GetAttribute("IP") });
        }
        foreach (XmlElement node in LoadXml(GlobalPath.FILE_IP_XML))
        {
            FileServerList.Add(new FileServerData { Name = node.GetAttribute("Name"), IP = node.GetAttribute("IP") });
        }

        // 有多個檔案伺服器時由玩家選擇
        if (FileServerList.Count > 1)
        {
            UIStation.Class<FileIPUI>().Show();
        }
        else
        {
            StartClient();
        }
    }

    XmlNodeList LoadXml(string fileName)
    {
        XmlDocument doc = new XmlDocument();
        doc.Load(Path.Combine(Application.streamingAssetsPath, fileName));
        // Only direct children of the root element named Server are returned; doc.Load throws if
        // the file is missing.
        return doc.DocumentElement.SelectNodes("Server");
    }

    public void StartClient()
    {
        StartCoroutine(DoStartClient());
    }

    IEnumerator DoStartClient()
    {
        UIStation.Class<FtpLoadingUI>().Show();
        // This is always the first listed file server, or null when LOAD_FTP is off or no file
        // server is listed.
        FileServerData server = (GlobalDefine.LOAD_FTP && FileServerList.Count > 0) ? FileServerList[0] : null;
        yield return CommonObject<FileUpdate>.Object.Process(server);

        UIStation.Class<CommonUI>().Show();
        UIStation.Class<MessageUI>().Show();
        Login.CreateInstance();
        IAP.Init();

        // This runs only after the file update has finished and the shared UIs exist.
        PlayerControl.InitControl(gameObject);
        PlayerControl.CurrentControl.GotoServerSelect();
    }

    public void CloseLaunchUI()
    {
        // Guarded by Exist, so calling this before an FtpLoadingUI exists does nothing.
        if (UIStation.Exist<FtpLoadingUI>())
        {
            UIStation.Class<FtpLoadingUI>().Hide();
        }
    }
}
