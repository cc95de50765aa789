using UnityEngine;

/// <summary>
/// Song entry with its URL and the player's card and Facebook IDs, used to load the profile
/// picture.
/// </summary>
public class SongData
{
	// 目前的歌曲資料
	
	// 歌曲名稱
	public string	SongName;
	// 歌曲URL
	public string	Url;
	// 卡號
	public uint		CardID;
	// 臉書ID
	public string	FBID;
}
