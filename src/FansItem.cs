// 傳遞的資料格式

/// <summary>
/// 一個 Fans 項目
/// </summary>
public class FansItem {
	public bool IsApplied;
	public string FacebookUserID;
	public uint CardID;
	public string AliasName;
	public byte Gender;
	public byte Age;
	public byte CityID;
	public bool IsTrack;
	public bool IsNewSong;

	/// <summary>
	/// Only Gender 0 counts as a boy and only 1 as a girl; other values are neither.
	/// </summary>
	public bool IsBoy
	{
		get { return Gender == 0; }
	}

	public bool IsGirl
	{
		get { return Gender == 1; }
	}

	public string CityName
	{
		// CityID is used directly as an index into CStr.CityName, so it must fall within that
		// table.
		get { return CStr.CityName[CityID]; }
	}
}

public class Packet_Character_GetFans
{
	public FansList.ContentPage ConentPage;		// 是追隨者頁面
	public uint CardID;							// 查看的 Card ID
	public uint SeekPos;						// 查看起始位置
	public uint ListCount;						// 追隨者合計數目
	public FansItem [] Items;					// 追隨者資料
}
