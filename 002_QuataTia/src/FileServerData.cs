//檔案伺服器資料
public class FileServerData
{
    //名稱
    public string Name;
    //IP
    public string IP;
}
