/// <summary>
/// One live room with its stream link, preview image and summary details.
/// </summary>
public class LiveMasterData  {

	///直播卡ID
	public uint CardID;
	///直播的URL ID
	public string UrlID;
	///直播預覽圖的URL
	public string DownloadUrl;
	///大家目前人數
	public uint People;
	///是否已追蹤
	public bool IsTrack;
	/// <summary>
	/// 上方說明資料
	/// </summary>
	public LiveListData LiveListData;
}
