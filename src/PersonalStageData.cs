/*
 * Profile data for one player's personal stage: identity, follow state, counters, videos and
 * message threads. Message starts as an empty list, while Video starts null.
 */
using System.Collections.Generic;

/// <summary>
/// 個人舞台資料
/// </summary>
public class PersonalStageData
{
    public string FBID;
    public uint CardID;
    public string Name;
    public byte GenderID;
    public ushort TitleID;
    public bool IsFollow;
    public uint Focus;
    public string Introduce;
    public List<VideoData> Video;
    public uint MessageCount;
    public uint GiftCount;
    public uint VoteCount;
    public int ViewCount;
    public List<MessageBoardData> Message = new List<MessageBoardData>();
}
