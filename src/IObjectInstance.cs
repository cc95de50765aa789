/// <summary>
/// Two-step lifecycle contract: InitInstance sets the object up, and UnloadInstance releases it.
/// </summary>
public interface IObjectInstance
{
    void InitInstance();
    void UnloadInstance();
}
