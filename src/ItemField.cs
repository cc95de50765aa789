using UnityEngine;

/// <summary>
/// 一個物品格
/// </summary>
public class ItemField
{
	/// <summary>
	/// One bag slot; Count 0 means the slot is empty.
	/// </summary>
	public ushort Pos;			// 欄位位址
	public ushort ID;			// 物品編號
	public byte	 Count;			// 物品數量

	/// <summary>
	/// 取得物品資料
	/// </summary>
	public R_Item GetData()
	{
		return TableData.GetData<R_Item>(ID);
	}
}
