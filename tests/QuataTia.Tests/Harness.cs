using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// 測試共用：每個測試從乾淨的引擎狀態開始，逐格執行直到條件成立
public static class Harness
{
    static Harness()
    {
        string dir = Path.Combine(Path.GetTempPath(), "quatatia-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dir);
    }

    public static void Reset()
    {
        EngineLoop.Reset();
    }

    public static void Frames(int count)
    {
        for (int n = 0; n < count; n++)
            EngineLoop.RunFrame();
    }

    // 執行畫格直到條件成立，逾時則失敗
    public static void Until(Func<bool> condition, double seconds = 10)
    {
        DateTime end = DateTime.Now.AddSeconds(seconds);
        while (!condition())
        {
            if (DateTime.Now > end)
                throw new TimeoutException("condition not met within " + seconds + " s");
            EngineLoop.RunFrame();
            System.Threading.Thread.Sleep(5);
        }
    }
}
