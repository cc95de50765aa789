/// <summary>
/// 說明與合約表
/// </summary>
public class R_FAQ
{
    public ushort ID;
    public bool HasContentLabel;
    public byte Category;
    public string CategoryName;
    public string ContentLabel;
    public string Content;

    /// <summary>
    /// 依 Category 分組的資料，由 FAQ.InitData 建立
    /// </summary>
    public static R_FAQ[][] Descriptions;
}
