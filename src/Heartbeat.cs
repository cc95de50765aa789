/*
 * Tracks connection health by being polled through Update. On each new connection it clears the
 * old state and schedules a ping. While the client is in the Entered state it either sends Login_8
 * once _nextPingTime has passed, or disconnects if a reply has been pending longer than
 * PING_TIMEOUT. CallbackPingCompleted records the round-trip time and schedules the next ping.
 * IsGoodSignal compares the larger of the last round trip and any current wait against
 * GOOD_SIGNAL_SECOND.
 */
using System;

/// <summary>
/// 連線心跳: 登入後每 PING_INTERVAL 秒送出 (1,8), 伺服器以 Login_8 回應。
/// 回應時間決定訊號好壞; 超過 PING_TIMEOUT 沒有回應就斷線, 交給重新連線的流程。
/// </summary>
public class Heartbeat
{
    private const double PING_INTERVAL = 5;         // 秒
    private const double GOOD_SIGNAL_SECOND = 2;    // 秒
    private const double PING_TIMEOUT = 15;         // 秒

    private DateTime _nextPingTime;
    private DateTime _pingTime;
    private bool _isWaitingPong;
    private double _pingSecond;
    /// <summary>
    /// Holds the connected state from the previous Update, used to detect the moment a new
    /// connection appears.
    /// </summary>
    private bool _wasConnected;

    public string ConnectIP { get; set; }

    /// <summary>
    /// 送出時 socket 已被關閉(10058), 直到下次連線成功。
    /// </summary>
    public bool IsSocketShutdown { get; set; }

    public bool IsConnected
    {
        get
        {
            PlayerControl control = PlayerControl.CurrentControl;
            return control != null && control.IsGameServerConnected && !IsSocketShutdown;
        }
    }

    public bool IsGoodSignal
    {
        get
        {
            double waitSecond = _isWaitingPong ? (DateTime.Now - _pingTime).TotalSeconds : 0;
            // For example, a 0.5 s last round trip with a ping pending for 3 s gives a maximum of
            // 3, which is not below 2, so the signal counts as bad.
            return Math.Max(_pingSecond, waitSecond) < GOOD_SIGNAL_SECOND;
        }
    }

    public void Update()
    {
        PlayerControl control = PlayerControl.CurrentControl;
        bool connected = control != null && control.IsGameServerConnected;
        // On each new connection this clears the shutdown flag and the old round trip, and
        // schedules the first ping PING_INTERVAL seconds ahead.
        if (connected && !_wasConnected)
        {
            IsSocketShutdown = false;
            _pingSecond = 0;
            CheckResetPing();
        }
        _wasConnected = connected;
        // Pings are sent and timeouts checked only in ClientState.Entered; in any other state
        // nothing happens.
        if (!connected || ClientTask.Instance.State != ClientState.Entered)
        {
            return;
        }

        if (_isWaitingPong)
        {
            // For example, with a ping sent at t=0, no reply by t=15.1 disconnects; at exactly 15
            // s it does not.
            if ((DateTime.Now - _pingTime).TotalSeconds > PING_TIMEOUT)
            {
                _isWaitingPong = false;
                control.Disconnect();
            }
        }
        else if (DateTime.Now >= _nextPingTime)
        {
            _isWaitingPong = true;
            _pingTime = DateTime.Now;
            control.Send_Login_8();
        }
    }

    /// <summary>
    /// 收到 Login_8 (伺服器回應 ping)。
    /// </summary>
    public void CallbackPingCompleted()
    {
        // A reply that arrives after a timeout or a pause reset finds _isWaitingPong false and is
        // ignored.
        if (_isWaitingPong)
        {
            _pingSecond = (DateTime.Now - _pingTime).TotalSeconds;
            CheckResetPing();
        }
    }

    /// <summary>
    /// 收到 Login_6 (伺服器確認連線), 連線正常, 重新計時下一次 ping。
    /// </summary>
    public void CheckResetPing()
    {
        _isWaitingPong = false;
        _nextPingTime = DateTime.Now.AddSeconds(PING_INTERVAL);
    }

    public void OnApplicationPause(bool pause)
    {
        // 回到前景時立刻 ping, 暫停的時間不算逾時
        if (!pause)
        {
            _isWaitingPong = false;
            _nextPingTime = DateTime.Now;
        }
    }

    public void OnGUI()
    {
    }
}
