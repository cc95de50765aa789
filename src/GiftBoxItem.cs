using UnityEngine;

// 網路封包格式

/// <summary>
/// 禮物箱項目
/// </summary>
public class GiftBoxItem
{
	/// <summary>
	/// Wire format of one received gift; the name and icon are looked up in R_Gift by GiftID.
	/// </summary>
	public byte GiftID;			// 禮物編號
	public uint Count;			// 數量

	// for property
	public string Name
	{
		get { return R_Gift.GetData(GiftID).GiftName; }
	}

	// for property
	public string IconName
	{
		get { return R_Gift.GetData(GiftID).IconName; }
	}
}

/// <summary>
/// 取得禮物箱
/// </summary>
public class Packet_Character_GetGifts
{
	public uint CardID;					// 查詢對象
	/// <summary>
	/// Server-side total; the UI shows a sum of item counts.
	/// </summary>
	public uint Gifts;				// 收到的禮物總數
	public GiftBoxItem [] Items;	// 禮物物件 列表
}
