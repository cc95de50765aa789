/// <summary>
/// 客戶端的介面基礎
/// </summary>
public interface ICInterface
{

    /// <summary>
    /// Called once client setup has finished.
    /// </summary>
    void InitComplete();

}
