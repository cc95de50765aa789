/*
 * Plain mutable data record for one artist: rank, doll, name, worth, level and experience, two
 * five-value attribute sets, four status bytes and contract expiry, with no logic of its own.
 */
using System;

public class ArtistInfo
{
    /// <summary>
    /// ArtistInfoUIPrefab.SetData indexes a five-entry icon table with this, so only 0 to 4 have an
    /// icon.
    /// </summary>
    public byte ClassLv;            // 職位階級
    public ushort DollID;

    public string AliasName;        // 顯示名稱
    public uint Worth;              // 身價
    public byte WorthLv;            // 身價外觀
    public uint WorthUpgradeDifferenceVal; //身價升級差異值

    public ushort Lv;               // 等級
    public uint LvExp;              // 目前經驗
    public uint LvUpgradeExp;       // 升級經驗

    public ushort Attribute1_Original;
    public ushort Attribute2_Original;
    public ushort Attribute3_Original;
    public ushort Attribute4_Original;
    public ushort Attribute5_Original;

    public ushort Attribute1;       // 感性
    public ushort Attribute2;       // 理性
    public ushort Attribute3;       // 安定
    public ushort Attribute4;       // 冒險
    public ushort Attribute5;       // 泛用

    public byte Status1;            // 疲勞
    public byte Status2;            // 信任
    public byte Status3;            // 熱情
    public byte Status4;
    public DateTime ExpireTime;     // 契約到期
}
