/// <summary>
/// 問答題目表
/// </summary>
public class R_QA
{
    public ushort No;
    public byte Group;
    public byte Cate;
    public string Question;
    /// <summary>
    /// Answers are four fixed fields, so a question cannot carry more than four.
    /// </summary>
    public string Ans1;
    public string Ans2;
    public string Ans3;
    public string Ans4;
}
