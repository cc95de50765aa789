/// <summary>
/// 複賽廣告問答表
/// </summary>
public class R_MatchAD
{
    public byte ID;
    public string Url;
    public byte Sec;
    public string Content;
    /// <summary>
    /// The four answers are separate fields, not an array, so code reaches them by name.
    /// </summary>
    public string AnsA;
    public string AnsB;
    public string AnsC;
    public string AnsD;
}
