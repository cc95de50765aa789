/*
 * Encodes two frames with PlayerPacket, then feeds their bytes to SplitFrame one at a time and all
 * at once. It checks each frame comes out whole with its main and sub ids, and that a callback
 * registered for 9/3 decodes the fields in order.
 */
using System.Collections.Generic;
using Xunit;

// 網路：封包格式、TCP 分段與黏包
public class NetworkTests
{
    [Fact]
    public void FramesSurviveSplitAndJoinedReadsWithTheirFields()
    {
        var packet = new PlayerPacket();
        packet.EncodeUInt8(200);
        packet.EncodeUInt16(65000);
        packet.EncodeUInt32(4000000000);
        packet.EncodeUInt64(ulong.MaxValue - 1);
        packet.EncodeString("歌手 Alice");
        packet.EncodeString(string.Empty);
        // PackFrame frames everything encoded since the last frame, so the second frame holds only
        // the byte 7.
        byte[] first = packet.PackFrame(9, 3);
        packet.EncodeUInt8(7);
        byte[] second = packet.PackFrame(1, 8);

        var joined = new List<byte>(first);
        joined.AddRange(second);
        var stream = new List<byte>();
        var frames = new List<byte[]>();
        byte main, sub;
        byte[] body;
        // 一次一個位元組送達：兩個封包都完整取出
        foreach (byte b in joined)
        {
            stream.Add(b);
            // The while loop drains every frame the new byte completes; SplitFrame returns false
            // until a frame is complete.
            while (PlayerPacket.SplitFrame(stream, out main, out sub, out body))
                frames.Add(new[] { main, sub });
        }
        Assert.Equal(2, frames.Count);
        Assert.Equal(new byte[] { 9, 3 }, frames[0]);
        // Both frames were taken out, leaving no bytes behind.
        Assert.Empty(stream);

        // 兩個封包一起送達
        stream.AddRange(joined);
        // With both frames in the buffer, each call removes only the first one.
        Assert.True(PlayerPacket.SplitFrame(stream, out main, out sub, out body));
        var reader = new PlayerPacket();
        bool read = false;
        reader.AddProtocolCallback(9, 3, () =>
        {
            Assert.Equal(200, reader.DecodeUInt8());
            Assert.Equal(65000, reader.DecodeUInt16());
            Assert.Equal(4000000000u, reader.DecodeUInt32());
            Assert.Equal(ulong.MaxValue - 1, reader.DecodeUInt64());
            Assert.Equal("歌手 Alice", reader.DecodeString());
            Assert.Equal(string.Empty, reader.DecodeString());
            read = true;
        });
        // Dispatch runs the 9/3 callback, which must read every field in the same order as
        // encoded, ending with the empty string.
        Assert.True(reader.Dispatch(main, sub, body));
        Assert.True(read);
        Assert.True(PlayerPacket.SplitFrame(stream, out main, out sub, out body));
        Assert.Equal(new byte[] { 1, 8 }, new[] { main, sub });
        // The buffer is empty now, so a third split finds nothing.
        Assert.False(PlayerPacket.SplitFrame(stream, out main, out sub, out body));
    }
}
