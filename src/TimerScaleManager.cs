/*
 * Adds up frame time and, for each whole second collected, calls OnSecond on every registered
 * process. A 2.5 s frame fires twice and carries 0.5 s over. AddProcess stores a process once but
 * calls OnStart on every call.
 */
using System.Collections.Generic;
using UnityEngine;

// 每秒計時：加入時呼叫 OnStart，之後每秒呼叫 OnSecond
public class TimerScaleManager : UnitySingletonPersistent<TimerScaleManager>
{
    private List<ITimerProcess> _processes = new List<ITimerProcess>();
    private float _time;

    public void AddProcess(ITimerProcess process)
    {
        if (!_processes.Contains(process))
        {
            _processes.Add(process);
        }
        process.OnStart();
    }

    public void RemoveProcess(ITimerProcess process)
    {
        _processes.Remove(process);
    }

    void Update()
    {
        _time += Time.deltaTime;
        while (_time >= 1f)
        {
            _time -= 1f;
            // 複製名單，處理中可移除自己
            foreach (ITimerProcess process in _processes.ToArray())
            {
                process.OnSecond();
            }
        }
    }
}
