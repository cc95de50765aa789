/// <summary>
/// Plain data holders for a scene partition record and a year-month-day date.
/// </summary>
public class PartitionData
{
    public ushort SceneID;

    public byte TotalPartitionNum;

    public byte PartitionNo;

    public ushort OriginalPartitionSceneID;
}

public class R_Date
{
    public ushort Year;
    public byte Month;
    public byte Day;
}
