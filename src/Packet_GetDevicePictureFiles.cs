/// <summary>
/// SeekPos gives the starting offset of the requested page of picture files.
/// </summary>
public class Packet_GetDevicePictureFiles
{
    /// <summary>
    /// 要求的起始點 
    /// </summary>
    public uint SeekPos;

    public PicturePickItem[] Items;
}
