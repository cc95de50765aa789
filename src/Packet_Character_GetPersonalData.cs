/// <summary>
/// Profile lookup request: a card number, or card 0 with a Facebook ID.
/// </summary>
public class Packet_Character_GetPersonalData
{
    public uint CardID;
    public string FacebookUserID;
}
