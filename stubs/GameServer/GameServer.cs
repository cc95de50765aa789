// Stand-in for the game server: answers the login (1,1) with Login_1, Login_4 PLAYER_ENTER and Login_5 (server time),
// answers the heartbeat ping (1,8) with Login_8, prints every packet it receives, and pushes packets typed on
// standard input. It holds no game rules. Usage: GameServer.exe [port]   (default 1536, listens on 127.0.0.1)
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;

public static class GameServer
{
    private const string USAGE = "commands: send MAIN SUB u8:N u16:N u32:N u64:N s:TEXT ... (TEXT may be \"quoted\") | quit";

    private static readonly List<Socket> _clients = new List<Socket>();
    private static readonly Dictionary<string, uint> _cardIDs = new Dictionary<string, uint>();

    // 每個收到的封包 "MAIN SUB [hex]"，依序
    public static readonly List<string> Received = new List<string>();

    public static void Main(string[] args)
    {
        TcpListener listener = Start(args.Length > 0 ? int.Parse(args[0]) : GlobalConst.SERVER_IP_PORT);
        Console.WriteLine(USAGE);

        while (true)
        {
            string line = Console.ReadLine();
            if (line == null)
            {
                // 沒有標準輸入 (背景執行) 時只負責回應
                Thread.Sleep(Timeout.Infinite);
            }
            if (line.Trim() == "quit")
            {
                break;
            }
            try
            {
                Command(line);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                Console.WriteLine(USAGE);
            }
        }
        listener.Stop();
    }

    /// <summary>
    /// 在 127.0.0.1:port 開始接受連線 (port 0 = 任一空閒埠，實際埠見 LocalEndpoint)。
    /// </summary>
    public static TcpListener Start(int port)
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.WriteLine("game server stand-in listening on " + listener.LocalEndpoint);
        new Thread(() => Accept(listener)) { IsBackground = true }.Start();
        return listener;
    }

    private static void Accept(TcpListener listener)
    {
        while (true)
        {
            Socket client;
            try
            {
                client = listener.AcceptSocket();
            }
            catch (SocketException)
            {
                return;
            }
            catch (ObjectDisposedException)
            {
                return;
            }
            client.NoDelay = true;
            lock (_clients)
            {
                _clients.Add(client);
            }
            Console.WriteLine("client connected " + client.RemoteEndPoint);
            new Thread(() => Serve(client)) { IsBackground = true }.Start();
        }
    }

    private static void Serve(Socket client)
    {
        PlayerPacket packet = new PlayerPacket();
        packet.AddProtocolCallback(GlobalConst.PROTOCOL_LOGIN, 1, () => Login(client, packet));
        packet.AddProtocolCallback(GlobalConst.PROTOCOL_LOGIN, 8, () => Send(client, packet.PackFrame(GlobalConst.PROTOCOL_LOGIN, 8)));

        List<byte> stream = new List<byte>();
        byte[] buffer = new byte[8192];
        try
        {
            int count;
            while ((count = client.Receive(buffer)) > 0)
            {
                stream.AddRange(new ArraySegment<byte>(buffer, 0, count));
                byte mainKind, subKind;
                byte[] body;
                while (PlayerPacket.SplitFrame(stream, out mainKind, out subKind, out body))
                {
                    string text = string.Format("{0} {1} [{2}]", mainKind, subKind, BitConverter.ToString(body));
                    lock (Received)
                    {
                        Received.Add(text);
                    }
                    Console.WriteLine("recv " + text);
                    packet.Dispatch(mainKind, subKind, body);
                }
            }
        }
        catch (SocketException)
        {
        }
        lock (_clients)
        {
            _clients.Remove(client);
        }
        client.Close();
        Console.WriteLine("client disconnected");
    }

    /// <summary>
    /// (1,1): u8 login way, u8 version, u8 account type, str account, str password, u32 platform, str device.
    /// 任何帳號密碼都登入成功。
    /// </summary>
    private static void Login(Socket client, PlayerPacket packet)
    {
        packet.DecodeUInt8();
        packet.DecodeUInt8();
        packet.DecodeUInt8();
        string account = packet.DecodeString();
        uint cardID;
        lock (_cardIDs)
        {
            if (!_cardIDs.TryGetValue(account, out cardID))
            {
                cardID = (uint)(1001 + _cardIDs.Count);
                _cardIDs[account] = cardID;
            }
        }

        packet.EncodeUInt8(0);                  // Login_1 result: success
        Send(client, packet.PackFrame(GlobalConst.PROTOCOL_LOGIN, 1));

        packet.EncodeUInt8(0);                  // Login_4 PLAYER_ENTER: LoginWay
        packet.EncodeUInt32(cardID);
        packet.EncodeString(account);           // Name
        packet.EncodeUInt8(1);                  // Gender
        packet.EncodeUInt8(1);                  // CityID
        packet.EncodeString(account);           // AliasName
        packet.EncodeString(string.Empty);      // PhoneNumber
        packet.EncodeUInt8(20);                 // Age
        packet.EncodeUInt16(2000);              // Birth
        packet.EncodeUInt8(1);
        packet.EncodeUInt8(1);
        packet.EncodeUInt8(10);                 // Star
        packet.EncodeUInt32(0);                 // Meili
        packet.EncodeUInt32(0);                 // Fans
        packet.EncodeUInt32(0);                 // Tracks
        packet.EncodeUInt32(0);                 // Gifts
        packet.EncodeUInt32(100);               // Diamond
        packet.EncodeUInt64(1000);              // Gold
        packet.EncodeUInt16(1);                 // Lv
        packet.EncodeUInt32(0);                 // Exp
        packet.EncodeUInt16(0);                 // TitleID
        packet.EncodeString(string.Empty);      // Introduction
        packet.EncodeUInt8(0);                  // PhoneIsTied
        packet.EncodeUInt8(0);                  // DownloadAppValue
        packet.EncodeUInt8(0);                  // HasAppValue
        packet.EncodeUInt32(0);                 // StarPoint
        packet.EncodeUInt64(0);                 // StarBankNote
        Send(client, packet.PackFrame(GlobalConst.PROTOCOL_LOGIN, 4));

        DateTime now = DateTime.Now;            // Login_5 server time
        packet.EncodeUInt16((ushort)now.Year);
        packet.EncodeUInt8((byte)now.Month);
        packet.EncodeUInt8((byte)now.Day);
        packet.EncodeUInt8((byte)now.Hour);
        packet.EncodeUInt8((byte)now.Minute);
        Send(client, packet.PackFrame(GlobalConst.PROTOCOL_LOGIN, 5));
        Console.WriteLine("login " + account + " -> card " + cardID);
    }

    private static void Send(Socket client, byte[] frame)
    {
        lock (client)
        {
            client.Send(frame);
        }
    }

    /// <summary>
    /// send MAIN SUB u8:N u16:N u32:N u64:N s:TEXT ...  → 推送給所有連線中的 client。
    /// </summary>
    public static void Command(string line)
    {
        MatchCollection tokens = Regex.Matches(line, "(?:[^\\s\"]|\"[^\"]*\")+");
        if (tokens.Count == 0)
        {
            return;
        }
        if (tokens[0].Value != "send" || tokens.Count < 3)
        {
            throw new FormatException("unknown command: " + line);
        }
        PlayerPacket packet = new PlayerPacket();
        for (int i = 3; i < tokens.Count; i++)
        {
            string token = tokens[i].Value;
            int colon = token.IndexOf(':');
            if (colon < 0)
            {
                throw new FormatException("field without type: " + token);
            }
            string value = token.Substring(colon + 1).Replace("\"", string.Empty);
            switch (token.Substring(0, colon))
            {
                case "u8": packet.EncodeUInt8(byte.Parse(value)); break;
                case "u16": packet.EncodeUInt16(ushort.Parse(value)); break;
                case "u32": packet.EncodeUInt32(uint.Parse(value)); break;
                case "u64": packet.EncodeUInt64(ulong.Parse(value)); break;
                case "s": packet.EncodeString(value); break;
                default: throw new FormatException("unknown field type: " + token);
            }
        }
        byte[] frame = packet.PackFrame(byte.Parse(tokens[1].Value), byte.Parse(tokens[2].Value));
        lock (_clients)
        {
            foreach (Socket client in _clients)
            {
                Send(client, frame);
            }
            Console.WriteLine("sent {0} {1} [{2}] to {3} client(s)", tokens[1].Value, tokens[2].Value,
                frame.Length > PlayerPacket.HEADER_SIZE ? BitConverter.ToString(frame, PlayerPacket.HEADER_SIZE) : "", _clients.Count);
        }
    }
}
