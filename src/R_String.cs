/// <summary>
/// 文字表
/// </summary>
public class R_String
{
    public ushort ID;
    public string Text;

    /// <summary>
    /// Returns the Text of the row stored under id in TableData.
    /// </summary>
    public static string Get(int id)
    {
        return TableData.GetData<R_String>(id).Text;
    }
}
