using System;
using System.Collections.Generic;

/// <summary>
/// 物品背包
/// </summary>
public class ItemBag
{
	/// <summary>
	/// The bag has a fixed 200 slots, filled with empty fields at construction.
	/// </summary>
	List<ItemField> _items = new List<ItemField>(200);

	/// <summary>
	/// 初始化
	/// </summary>
	public ItemBag()
	{
		ItemField[] fields = new ItemField[_items.Capacity];
		for (int i = 0; i < fields.Length; i++) {
			fields[i] = new ItemField();
		}
		_items.AddRange(fields);
	}
	/// <summary>
	/// The cast returns the inner list itself, not a copy; changes show in the bag.
	/// </summary>
	static public explicit operator List<ItemField>(ItemBag bag)
	{
		return bag._items;
	}

	/// <summary>
	/// (for 強轉時使用) 取得內部參照資料
	/// </summary>
	public List<ItemField> Items
	{
		get { return _items; }
	}

	/// <summary>
	/// [get] 依照列號取值
	/// </summary>
	/// <param name="index">列號</param>
	/// <returns>值</returns>
	public ItemField this[int index]
	{
		get { return _items[index]; }
	}

	/// <summary>
	/// 取出列表總數
	/// </summary>
	/// <returns>列表總數 (每項獨立計算)</returns>
	public int MaxCount()
	{
		return _items.Count;
	}


	/// <summary>
	/// 取出有物品的格子總數
	/// </summary>
	/// <returns>物品格數量 (每項獨立計算)</returns>
	public int Count()
	{
		// Counts slots with something in them, not item totals.
		int count = 0;
		for (int i = 0; i < _items.Count; i++) {
			if (_items[i].Count > 0) count++;
		}
		return count;
	}

	/// <summary>
	/// 尋找指定物品編號的總數
	/// </summary>
	/// <param name="itemID">指定編號</param>
	/// <returns>物品總數 (獨立計算)</returns>
	public byte Count(ushort itemID)
	{
		// Returns the count of the first slot holding this ID only, not a sum over slots.
		int findPos = _items.FindIndex(it => it.ID == itemID);
		if (findPos < 0) return 0;			// 沒有

		return _items[findPos].Count;
	}

	/// <summary>
	/// 推入(含複寫)物品
	/// </summary>
	/// <param name="itemPos">指定位址 (1 ~ MaxCount())</param>
	/// <param name="itemID">設定物品編號 (0 = 清空)</param>
	/// <param name="count">設定物品數量 (>= 1)</param>
	public void Set(ushort itemPos, ushort itemID, byte count)
	{
		// 不允許的範圍
		if (itemPos < 1 || itemPos > _items.Count) return;

		// 轉換位置
		int itemIndex = itemPos - 1;

		// 覆蓋
		_items[itemIndex].Pos = itemPos;
		_items[itemIndex].ID = itemID;
		_items[itemIndex].Count = count;
	}

	/// <summary>
	/// (網域內) 可否送禮物
	/// </summary>
	public bool CanSend()
	{
		ItemField item;
		R_Item itemData;
		for (int i = 0; i < _items.Count; i++) {
			item = _items[i];
			itemData = item.GetData();
			if (itemData != null && itemData.CanSend) return true;
		}
		return false;
	}
}
