/// <summary>
/// 角色相關的訊息
/// </summary>
public class Packet_Character
{
    /// <summary>
    /// Each packet type gets one instance, created with this holder; Character fills these same
    /// instances before sending and reads them back in its Response methods, so a field set for one
    /// request stays until it is overwritten.
    /// </summary>
    public Packet_Character_GetFans GetFans = new Packet_Character_GetFans();
    public Packet_Character_SetTrack SetTrack = new Packet_Character_SetTrack();
    public Packet_Character_GetPersonalData GetPersonalData = new Packet_Character_GetPersonalData();
    public Packet_Character_GetGifts GetGifts = new Packet_Character_GetGifts();
    public Packet_Character_GetSearch GetSearch = new Packet_Character_GetSearch();
    public Packet_GetDevicePictureFiles GetDevicePictureFiles = new Packet_GetDevicePictureFiles();
    public Packet_RecordVotings GetRecordVotings = new Packet_RecordVotings();
}
