/*
 * State is split by thread. The socket, connection flag, connect result and receive queue are
 * shared with the connect callback and the receive thread under _lock. The send queue, retry list
 * and report flag are used without a lock, so SendToServer, UpdateSocket and HandleAfterLogin must
 * run on the same thread. Each attempt creates a new Socket, and callbacks or loops still holding
 * an older one compare it with _socket and leave shared state alone.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;

/// <summary>
/// 與遊戲伺服器的 TCP 連線。連線(BeginConnect)與接收(背景執行緒)都不阻塞主執行緒:
/// 收到的 frame 排入佇列, 由 UpdateMessage 在主執行緒交給 PlayerPacket 分派;
/// 送出的 frame 排入佇列, 由 UpdateSocket 送出。連線狀態的變化也在 UpdateSocket 回報。
/// </summary>
public class PlayerSocket
{
    private readonly PlayerPacket _packet = new PlayerPacket();
    private readonly int _defaultPort;
    private string _host = string.Empty;
    private int _port;

    private readonly object _lock = new object();
    private Socket _socket;                 // 以下四項由 _lock 保護
    private bool _isConnected;
    private SocketError? _connectResult;
    private readonly Queue<Tuple<byte, byte, byte[]>> _receiveQueue = new Queue<Tuple<byte, byte, byte[]>>();

    /// <summary>
    /// Set once this attempt's result has been passed to OnConnectError, so each attempt reports
    /// only once; after that, a lost connection counts as a server close.
    /// </summary>
    private bool _isConnectReported;
    private readonly Queue<byte[]> _sendQueue = new Queue<byte[]>();
    /// <summary>
    /// Frames that could not be sent, kept in order until HandleAfterLogin requeues them.
    /// </summary>
    private readonly List<byte[]> _failPackets = new List<byte[]>();

    public Action<SocketError> OnConnectError;
    public Action<SocketError> OnSendError;

    /// <summary>
    /// While true, UpdateMessage leaves received frames in the queue instead of dispatching them.
    /// </summary>
    public bool IsStopProtocolSending { get; set; }

    /// <summary>
    /// 有送不出去的封包, 登入後由 HandleAfterLogin 重送。
    /// </summary>
    public bool IsSendFail { get; set; }

    public PlayerSocket(int port)
    {
        _defaultPort = port;
        _port = port;
    }

    public PlayerPacket GetPacket()
    {
        return _packet;
    }

    public bool IsConnected
    {
        get { lock (_lock) { return _isConnected; } }
    }

    /// <summary>
    /// null 表示連線尚未有結果。
    /// </summary>
    public SocketError? ConnectResult
    {
        get { lock (_lock) { return _connectResult; } }
    }

    /// <summary>
    /// ip 可為 "host" 或 "host:port", 沒有 port 時用建構時的 port。
    /// </summary>
    public void ChangeConnectIP(string ip)
    {
        string[] parts = ip.Split(':');
        _host = parts[0];
        // "game:7000" gives port 7000, while plain "game" falls back to the constructor's port; a
        // non-numeric port makes int.Parse throw FormatException.
        _port = parts.Length > 1 ? int.Parse(parts[1]) : _defaultPort;
    }

    public void TryConnect()
    {
        // Closing the old socket first means its pending callback or receive loop finds _socket
        // changed and leaves the new connection's state alone.
        DoDisconnect();
        Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, System.Net.Sockets.ProtocolType.Tcp);
        socket.NoDelay = true;
        lock (_lock)
        {
            _socket = socket;
            // Clearing the result makes UpdateSocket wait until this attempt's callback records
            // one.
            _connectResult = null;
        }
        _isConnectReported = false;
        ClientTask.Instance.State = ClientState.Connecting;
        // The socket is passed as AsyncState so the callback knows which attempt finished.
        socket.BeginConnect(_host, _port, CallbackConnect, socket);
    }

    private void CallbackConnect(IAsyncResult ar)
    {
        Socket socket = (Socket)ar.AsyncState;
        SocketError result = SocketError.Success;
        try
        {
            socket.EndConnect(ar);
        }
        catch (SocketException e)
        {
            result = e.SocketErrorCode;
        }
        catch (ObjectDisposedException)
        {
            // A disposed socket ends the callback without recording any result.
            return;
        }
        lock (_lock)
        {
            if (_socket != socket)
            {
                // A newer attempt or a disconnect has replaced this socket, so its result is
                // dropped.
                return;
            }
            _connectResult = result;
            _isConnected = result == SocketError.Success;
        }
        if (result == SocketError.Success)
        {
            // The background thread keeps blocking receives off the main thread and does not keep
            // the process alive.
            new Thread(() => ReceiveLoop(socket)) { IsBackground = true }.Start();
        }
    }

    private void ReceiveLoop(Socket socket)
    {
        List<byte> stream = new List<byte>();
        byte[] buffer = new byte[8192];
        try
        {
            int count;
            // Receive returns 0 when the peer closes the connection, which ends the loop just as
            // an exception does.
            while ((count = socket.Receive(buffer)) > 0)
            {
                // Bytes collect across reads. A frame split over several reads is queued only once
                // it is complete, and one read holding several frames queues them all.
                stream.AddRange(new ArraySegment<byte>(buffer, 0, count));
                byte mainKind, subKind;
                byte[] body;
                while (PlayerPacket.SplitFrame(stream, out mainKind, out subKind, out body))
                {
                    lock (_lock)
                    {
                        _receiveQueue.Enqueue(Tuple.Create(mainKind, subKind, body));
                    }
                }
            }
        }
        catch (SocketException)
        {
        }
        catch (ObjectDisposedException)
        {
        }
        lock (_lock)
        {
            // Only the current socket's flag is cleared; UpdateSocket then sees the drop after
            // reporting and calls DoDisconnect.
            if (_socket == socket)
            {
                _isConnected = false;
            }
        }
    }

    public void DoDisconnect()
    {
        Socket socket;
        lock (_lock)
        {
            socket = _socket;
            _socket = null;
            _isConnected = false;
        }
        if (socket != null)
        {
            // The reference is swapped under the lock but the socket is closed outside it, so the
            // receive thread can take the lock while it unwinds.
            socket.Close();
        }
        ClientTask.Instance.State = ClientState.ConnectNone;
    }

    public void SendToServer(byte mainKind, byte subKind)
    {
        // The frame is built right away from the fields encoded so far and actually sent later by
        // UpdateSocket.
        _sendQueue.Enqueue(_packet.PackFrame(mainKind, subKind));
    }

    /// <summary>
    /// 把收到的封包依序交給處理函式。
    /// </summary>
    public void UpdateMessage()
    {
        while (!IsStopProtocolSending)
        {
            Tuple<byte, byte, byte[]> frame;
            // Frames are taken one at a time under the lock and dispatched outside it, so no
            // handler runs while holding _lock; a handler that sets IsStopProtocolSending stops
            // the rest of this batch.
            lock (_lock)
            {
                if (_receiveQueue.Count == 0)
                {
                    return;
                }
                frame = _receiveQueue.Dequeue();
            }
            if (!_packet.Dispatch(frame.Item1, frame.Item2, frame.Item3))
            {
                Debug.LogWarning("未處理的封包 " + frame.Item1 + "," + frame.Item2);
            }
        }
    }

    /// <summary>
    /// 回報連線結果、處理斷線, 並送出佇列中的封包; 未連線時封包移到重送清單。
    /// </summary>
    public void UpdateSocket()
    {
        SocketError? connectResult;
        bool isConnected;
        bool hasSocket;
        lock (_lock)
        {
            // Shared state is read once, and the rest of this call works from these copies.
            connectResult = _connectResult;
            isConnected = _isConnected;
            hasSocket = _socket != null;
        }

        // Success is reported through OnConnectError too, so the callback gets every result; a
        // failure also closes the socket, which makes hasSocket false on later calls.
        if (hasSocket && connectResult != null && !_isConnectReported)
        {
            _isConnectReported = true;
            if (connectResult != SocketError.Success)
            {
                DoDisconnect();
            }
            if (OnConnectError != null)
            {
                OnConnectError(connectResult.Value);
            }
        }
        else if (hasSocket && _isConnectReported && !isConnected)
        {
            // 伺服器關閉連線
            DoDisconnect();
        }

        while (_sendQueue.Count > 0)
        {
            byte[] frame = _sendQueue.Dequeue();
            if (!isConnected)
            {
                // While disconnected, every queued frame moves to the retry list and none is
                // dropped.
                _failPackets.Add(frame);
                IsSendFail = true;
                continue;
            }
            try
            {
                _socket.Send(frame);
            }
            catch (SocketException e)
            {
                _failPackets.Add(frame);
                // On a send error the failing frame and everything still queued go to the retry
                // list in order, and the now empty queue ends the loop.
                _failPackets.AddRange(_sendQueue);
                _sendQueue.Clear();
                IsSendFail = true;
                DoDisconnect();
                if (OnSendError != null)
                {
                    OnSendError(e.SocketErrorCode);
                }
            }
        }
    }

    /// <summary>
    /// 登入後重送之前送不出去的封包。
    /// </summary>
    public void HandleAfterLogin()
    {
        // Stored frames are requeued only when IsSendFail is set; otherwise clearing the list
        // discards them.
        if (IsSendFail)
        {
            foreach (byte[] frame in _failPackets)
            {
                // They go behind anything already queued and are sent on the next UpdateSocket.
                _sendQueue.Enqueue(frame);
            }
        }
        _failPackets.Clear();
        IsSendFail = false;
    }
}
