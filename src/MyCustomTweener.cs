/*
 * Starts an alpha fade on the Graphic and tracks its end time on the same clock the fade uses.
 * Update polls that clock and fires OnTweenFinished once for each started fade.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

// 淡入淡出：同物件 Graphic 的 CrossFadeAlpha，時間到呼叫 OnTweenFinished
public class MyCustomTweener : MonoBehaviour
{
    public Action OnTweenFinished;

    private bool _running;
    private bool _ignoreTimeScale;
    private float _endTime;

    public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
    {
        GetComponent<Graphic>().CrossFadeAlpha(alpha, duration, ignoreTimeScale);
        // The clock choice is stored before Now is read, so the end time and Update use the same
        // clock; duration 0.5 at Now 10 finishes at 10.5.
        _ignoreTimeScale = ignoreTimeScale;
        _endTime = Now + duration;
        _running = true;
    }

    float Now
    {
        get { return _ignoreTimeScale ? Time.realtimeSinceStartup : Time.time; }
    }

    void Update()
    {
        if (!_running || Now < _endTime)
        {
            return;
        }

        _running = false;
        if (OnTweenFinished != null)
        {
            OnTweenFinished();
        }
    }
}
