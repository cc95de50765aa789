//檔案伺服器資料
public class FileServerData
{
    //名稱
    public string Name;
    //IP
    public string IP;

    //伺服器上檔案的網址 (依設定使用 https)
    public string Url(string path)
    {
        return (Client.IsHttpsFileIP ? "https://" : GlobalPath.URI_HTTP) + IP + "/" + path;
    }
}
