/*
 * One instance serves both directions with separate buffers. Encoding appends to a growable list
 * that PackFrame copies out. Decoding reads the body Dispatch last installed, so Decode calls only
 * make sense inside a dispatched handler. SplitFrame is static and works on the caller's own
 * receive stream.
 */
using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// 封包的編碼、解碼與協定分派。
/// 封包(frame) = 標頭 6 bytes: u32 body 長度, u8 main kind, u8 sub kind; 後接 body。
/// 數值一律 little-endian; 字串 = u16 UTF-8 位元組數 + UTF-8 位元組。
/// Encode 依序寫入待送的 body, PackFrame 把它包成一個 frame 並清空;
/// Dispatch 把收到的 body 交給 (main, sub) 註冊的處理函式, 處理函式依序 Decode 各欄位。
/// </summary>
public class PlayerPacket
{
    public const int HEADER_SIZE = 6;

    private readonly List<byte> _encodeData = new List<byte>();
    private byte[] _decodeData = new byte[0];
    private int _decodeIndex;
    private readonly Dictionary<int, Action> _protocolEvents = new Dictionary<int, Action>();

    #region 編碼
    public void EncodeUInt8(byte value)
    {
        _encodeData.Add(value);
    }

    public void EncodeUInt16(ushort value)
    {
        EncodeNumber(value, 2);
    }

    public void EncodeUInt32(uint value)
    {
        EncodeNumber(value, 4);
    }

    public void EncodeUInt64(ulong value)
    {
        EncodeNumber(value, 8);
    }

    public void EncodeString(string value)
    {
        // A null string is encoded as an empty one, just the two-byte length 0; "é" is two UTF-8
        // bytes and encodes as 02 00 C3 A9.
        byte[] bytes = Encoding.UTF8.GetBytes(value ?? string.Empty);
        EncodeUInt16((ushort)bytes.Length);
        _encodeData.AddRange(bytes);
    }

    private void EncodeNumber(ulong value, int size)
    {
        // Low byte first: 0x1234 with size 2 becomes 34 12, and bytes above the given size are
        // dropped.
        for (int i = 0; i < size; i++)
        {
            _encodeData.Add((byte)(value >> (8 * i)));
        }
    }

    /// <summary>
    /// 以目前編碼的欄位為 body 組成一個 frame, 並清空編碼區。
    /// </summary>
    public byte[] PackFrame(byte mainKind, byte subKind)
    {
        byte[] frame = new byte[HEADER_SIZE + _encodeData.Count];
        // The body length goes out as four little-endian bytes; a 3-byte body with kinds (1,5)
        // becomes 03 00 00 00 01 05 and then the body.
        for (int i = 0; i < 4; i++)
        {
            frame[i] = (byte)(_encodeData.Count >> (8 * i));
        }
        frame[4] = mainKind;
        frame[5] = subKind;
        _encodeData.CopyTo(frame, HEADER_SIZE);
        // Clearing makes the next Encode start a new body; fields encoded without a following
        // PackFrame would end up in the next frame.
        _encodeData.Clear();
        return frame;
    }
    #endregion

    #region 解碼
    public byte DecodeUInt8()
    {
        // Every read moves _decodeIndex forward, so a handler must decode fields in exactly the
        // order they were encoded; reading past the body throws IndexOutOfRangeException.
        return _decodeData[_decodeIndex++];
    }

    public ushort DecodeUInt16()
    {
        return (ushort)DecodeNumber(2);
    }

    public uint DecodeUInt32()
    {
        return (uint)DecodeNumber(4);
    }

    public ulong DecodeUInt64()
    {
        return DecodeNumber(8);
    }

    public string DecodeString()
    {
        int length = DecodeUInt16();
        // If fewer than length bytes remain, GetString throws ArgumentOutOfRangeException.
        string value = Encoding.UTF8.GetString(_decodeData, _decodeIndex, length);
        _decodeIndex += length;
        return value;
    }

    private ulong DecodeNumber(int size)
    {
        ulong value = 0;
        for (int i = 0; i < size; i++)
        {
            // Reverses EncodeNumber: bytes 34 12 rebuild 0x1234.
            value |= (ulong)_decodeData[_decodeIndex++] << (8 * i);
        }
        return value;
    }

    /// <summary>
    /// 從位元組流前端取出一個完整的 frame; 資料不足一個 frame 時回傳 false 並保留資料, 等下次接收。
    /// </summary>
    public static bool SplitFrame(List<byte> stream, out byte mainKind, out byte subKind, out byte[] body)
    {
        mainKind = 0;
        subKind = 0;
        body = null;
        if (stream.Count < HEADER_SIZE)
        {
            return false;
        }
        // The first four bytes give the body length, least significant first; bytes 03 00 00 00
        // mean the stream must hold at least 9 bytes.
        int length = stream[0] | stream[1] << 8 | stream[2] << 16 | stream[3] << 24;
        if (stream.Count < HEADER_SIZE + length)
        {
            return false;
        }
        mainKind = stream[4];
        subKind = stream[5];
        body = stream.GetRange(HEADER_SIZE, length).ToArray();
        // Only this frame's bytes are removed, so the start of the next frame stays at the front
        // for the next call.
        stream.RemoveRange(0, HEADER_SIZE + length);
        return true;
    }
    #endregion

    #region 協定分派
    public void AddProtocolCallback(byte mainKind, int subKind, Action callback)
    {
        // The main kind becomes the high byte and the sub kind the low byte, so (1,5) gives key
        // 0x0105 = 261; registering the same pair again replaces the earlier callback.
        _protocolEvents[mainKind << 8 | subKind] = callback;
    }

    public void ClearProtocolEvent()
    {
        _protocolEvents.Clear();
    }

    /// <summary>
    /// 以 body 為解碼資料呼叫 (main, sub) 的處理函式; 沒有處理函式時回傳 false。
    /// </summary>
    public bool Dispatch(byte mainKind, byte subKind, byte[] body)
    {
        Action callback;
        if (!_protocolEvents.TryGetValue(mainKind << 8 | subKind, out callback))
        {
            return false;
        }
        // The body becomes the decode buffer before the callback runs, so the handler's Decode
        // calls read this frame from its start.
        _decodeData = body;
        _decodeIndex = 0;
        callback();
        return true;
    }
    #endregion
}
