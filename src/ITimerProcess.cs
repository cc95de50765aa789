/// <summary>
/// Timer contract with a start hook and a hook called once per second.
/// </summary>
public interface ITimerProcess
{
    void OnStart();
    void OnSecond();
}
