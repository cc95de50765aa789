/*
 * Turns the bytes of one config table into an array of typed records. Load reads the table header,
 * then calls Read<T> once per record. Read<T> looks T up in a static map from type to delegate and
 * calls the matching ReadObj_ wrapper, which forwards to a typed Read_ method. Each Read_ method
 * pulls its fields in a fixed order with BinaryReader primitives and ReadString, so the order of
 * the assignments is the byte layout. A single BinaryReader is passed down the whole chain, so if
 * any field is read at the wrong width, every later field and record is read from the wrong
 * offset.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Decodes binary config tables into typed records. Each table is a ushort format ID, an Int16
/// record count, then that many records laid end to end with no per-record length or separator.
/// </summary>
public class TableDataReader
{
    /// <summary>
    /// Maps each record type to its field reader. A type missing here makes Read&lt;T&gt; return
    /// default(T), so Load fills the array with nulls or zeros without consuming any bytes.
    /// </summary>
    private static Dictionary<Type, GotoRead> _delegateReads = new Dictionary<Type, GotoRead>
        {
                { typeof(MailBonus), ReadObj_MailBonus },
                { typeof(R_AD), ReadObj_R_AD },
                { typeof(R_Announcement), ReadObj_R_Announcement },
                { typeof(R_BarMission), ReadObj_R_BarMission },
                { typeof(R_Bulletin), ReadObj_R_Bulletin },
                { typeof(R_CardGame), ReadObj_R_CardGame },
                { typeof(R_Condition), ReadObj_R_Condition },
                { typeof(R_Doll), ReadObj_R_Doll },
                { typeof(R_DollAchieve), ReadObj_R_DollAchieve },
                { typeof(R_FAQ), ReadObj_R_FAQ },
                { typeof(R_FBFeed), ReadObj_R_FBFeed },
                { typeof(R_Gacha), ReadObj_R_Gacha },
                { typeof(R_GachaContent), ReadObj_R_GachaContent },
                { typeof(R_GameInfomation), ReadObj_R_GameInfomation },
                { typeof(R_Gift), ReadObj_R_Gift },
                { typeof(R_Item), ReadObj_R_Item },
                { typeof(R_LIVEname), ReadObj_R_LIVEname },
                { typeof(R_LeaderBoard), ReadObj_R_LeaderBoard },
                { typeof(R_Lock), ReadObj_R_Lock },
                { typeof(R_Lv), ReadObj_R_Lv },
                { typeof(R_MailMsg), ReadObj_R_MailMsg },
                { typeof(R_Marquee), ReadObj_R_Marquee },
                { typeof(R_MatchAD), ReadObj_R_MatchAD },
                { typeof(R_Message), ReadObj_R_Message },
                { typeof(R_Push), ReadObj_R_Push },
                { typeof(R_QA), ReadObj_R_QA },
                { typeof(R_RouletteData), ReadObj_R_RouletteData },
                { typeof(R_ShopItem), ReadObj_R_ShopItem },
                { typeof(R_Sound), ReadObj_R_Sound },
                { typeof(R_String), ReadObj_R_String },
                { typeof(R_Time), ReadObj_R_Time },
                { typeof(R_Title), ReadObj_R_Title },
                { typeof(R_VideoAD), ReadObj_R_VideoAD },
                { typeof(R_admission), ReadObj_R_admission }
        };
    /// <summary>
    /// A reader must consume exactly one record's bytes, because the next record starts wherever
    /// this one stops.
    /// </summary>
    public delegate object GotoRead(BinaryReader br);
    /// <summary>
    /// Every member is static, so an instance carries no state and is never needed to read a table.
    /// </summary>
    public TableDataReader() { }
    /// <summary>
    /// Returns count records of type T. Throws EndOfStreamException if the bytes run out before the
    /// last field is read.
    /// </summary>
    public static T[] Load<T>(byte[] bytes)
    {
        // Stays null only if an exception escapes before the allocation. That exception propagates
        // out of Load, so callers never receive the null.
        T[] objs = null;
        // The using blocks dispose the reader and the stream even when a record read throws
        // partway through the table.
        using (Stream stream = new MemoryStream(bytes))
        {
            // Unicode here is UTF-16 little-endian. BinaryReader's numeric reads are always
            // little-endian whatever the encoding, so the encoding only matters for char and
            // string reads.
            using (var rd = new BinaryReader(stream, System.Text.Encoding.Unicode))
            {
                // The format ID is read only to step past it; its value is never checked.
                var formatID = rd.ReadUInt16();
                // Signed 16-bit count, so a table holds at most 32767 records. A negative count
                // makes the array allocation throw OverflowException.
                Int16 count = rd.ReadInt16();
                // The array is sized from the header before any record is read, so a count larger
                // than the data still allocates that many slots and then fails on the first record
                // that runs out of bytes.
                objs = new T[count];

                // Records are read strictly in order, and a count of zero gives an empty array
                // rather than null.
                for (int i = 0; i < count; ++i)
                {
                    // Each call advances the shared reader by one record. If T has no entry in the
                    // map, nothing is consumed, and every slot gets default(T).
                    objs[i] = Read<T>(rd);
                }
            }
        }

        // Callers get either a complete array or an exception, never a partly filled array.
        return objs;
    }

    /// <summary>
    /// A string is an Int32 count of UTF-16 code units followed by the units themselves. For
    /// example, a length of 3 reads 6 bytes.
    /// </summary>
    public static string ReadString(BinaryReader br)
    {
        // Doubling a length above about 1.07 billion overflows int. A negative result makes
        // ReadBytes throw ArgumentOutOfRangeException.
        Int32 nLength = br.ReadInt32() * 2;
        // ReadBytes returns fewer bytes at end of stream instead of throwing, so a truncated
        // string decodes short. The following reads then start from the wrong place.
        byte[] buffer = br.ReadBytes(nLength);
        // A length of zero gives an empty string, never null.
        return System.Text.Encoding.Unicode.GetString(buffer, 0, buffer.Length);
    }

    /// <summary>
    /// Dispatches on the exact compile-time type T. A subclass or interface type finds no entry
    /// here.
    /// </summary>
    public static T Read<T>(BinaryReader br)
    {
        // Receives the ReadObj_ wrapper for T. Every wrapper has the same object-returning shape,
        // so one dictionary can hold readers for unrelated record types.
        GotoRead value;
        // The cast to T succeeds because each map entry pairs a type with the wrapper that builds
        // that same type.
        if (_delegateReads.TryGetValue(typeof(T), out value))
            return (T)value(br);

        // For class record types this is null. The caller's loop keeps going, so an unregistered
        // type yields an array of default values rather than an error.
        return default(T);
    }

    // MailBonus
    public static MailBonus Read_MailBonus(BinaryReader br)
    {
        // Seven bytes, no strings: a byte, a ushort, then a uint, all little-endian. For example,
        // 02 | 0A 00 | 64 00 00 00 gives RewardType 2, ID 10 and Amount 100.
        return new MailBonus
        {
            RewardType = br.ReadByte(),
            ID = br.ReadUInt16(),
            Amount = br.ReadUInt32()
        };
    }

    /// <summary>
    /// Lets MailBonus be loaded as its own table through the map. R_MailMsg reads the same
    /// seven-byte layout inline by calling Read_MailBonus directly.
    /// </summary>
    public static object ReadObj_MailBonus(BinaryReader br)
    {
        return Read_MailBonus(br);
    }

    // R_AD
    public static R_AD Read_R_AD(BinaryReader br)
    {
        // Object initializers assign in the order they are written, which is what ties the order
        // of this list to the byte layout. Here a six-byte fixed prefix (1+1+1+2+1) comes before
        // the two strings. The three byte-to-enum casts accept any value 0 to 255 without checking
        // it against the enum's members.
        return new R_AD
        {
            ID = br.ReadByte(),
            Platform = (R_AD.Options)br.ReadByte(),
            Show = (R_AD.Options)br.ReadByte(),
            DaySign = br.ReadUInt16(),
            Click = (R_AD.Options)br.ReadByte(),
            SpriteName = ReadString(br),
            Url = ReadString(br)
        };
    }

    public static object ReadObj_R_AD(BinaryReader br)
    {
        return Read_R_AD(br);
    }

    // R_Announcement
    public static R_Announcement Read_R_Announcement(BinaryReader br)
    {
        // Six single bytes per record, with no strings, so a table of n records is exactly 4 + 6n
        // bytes. The hour and minute values are stored as given, with no range check.
        return new R_Announcement
        {
            Id = br.ReadByte(),
            Kind = br.ReadByte(),
            Open_hour = br.ReadByte(),
            Open_min = br.ReadByte(),
            End_hour = br.ReadByte(),
            End_min = br.ReadByte()
        };
    }

    public static object ReadObj_R_Announcement(BinaryReader br)
    {
        return Read_R_Announcement(br);
    }

    // R_BarMission
    public static R_BarMission Read_R_BarMission(BinaryReader br)
    {
        // Nine fixed bytes (three bytes, then three ushorts), then three strings, then three more
        // fixed bytes. Because strings sit between fixed fields, a wrong string length misplaces
        // RewardKind and RewardNum as well as later records.
        return new R_BarMission
        {
            No = br.ReadByte(),
            Kind = br.ReadByte(),
            Act = br.ReadByte(),
            Mark = br.ReadUInt16(),
            MarkNum = br.ReadUInt16(),
            EndMark = br.ReadUInt16(),
            PicName = ReadString(br),
            Desc = ReadString(br),
            Reward = ReadString(br),
            RewardKind = br.ReadByte(),
            RewardNum = br.ReadUInt16()
        };
    }

    public static object ReadObj_R_BarMission(BinaryReader br)
    {
        return Read_R_BarMission(br);
    }

    // R_Bulletin
    public static R_Bulletin Read_R_Bulletin(BinaryReader br)
    {
        // Platform and LinkKind are single bytes around the variable-length strings. URL is the
        // last field, so the next record begins right after its code units.
        return new R_Bulletin
        {
            ID = br.ReadUInt16(),
            Platform = br.ReadByte(),
            PicName = ReadString(br),
            Desc = ReadString(br),
            LinkKind = br.ReadByte(),
            URL = ReadString(br)
        };
    }

    public static object ReadObj_R_Bulletin(BinaryReader br)
    {
        return Read_R_Bulletin(br);
    }

    // R_CardGame
    public static R_CardGame Read_R_CardGame(BinaryReader br)
    {
        // A ushort ID, a string, Cost, a second string, then 16 fixed bytes: StageTime 2,
        // StartPanel 1, endPanel 1, DaySignID 2, DaySignData 2 and four ushort scores (8). With
        // both strings empty, a record is 2 + 4 + 2 + 4 + 16 = 28 bytes.
        return new R_CardGame
        {
            ID = br.ReadUInt16(),
            StageName = ReadString(br),
            Cost = br.ReadUInt16(),
            StageRoll = ReadString(br),
            StageTime = br.ReadUInt16(),
            StartPanel = br.ReadByte(),
            endPanel = br.ReadByte(),
            DaySignID = br.ReadUInt16(),
            DaySignData = br.ReadUInt16(),
            ScoreD = br.ReadUInt16(),
            ScoreC = br.ReadUInt16(),
            ScoreB = br.ReadUInt16(),
            ScoreA = br.ReadUInt16()
        };
    }

    public static object ReadObj_R_CardGame(BinaryReader br)
    {
        return Read_R_CardGame(br);
    }

    // R_Condition
    public static R_Condition Read_R_Condition(BinaryReader br)
    {
        // One byte, three strings, then LVNeed as a byte and CharmNeed as a uint, so five fixed
        // bytes close each record.
        return new R_Condition
        {
            No = br.ReadByte(),
            Title = ReadString(br),
            Contend = ReadString(br),
            Icon = ReadString(br),
            LVNeed = br.ReadByte(),
            CharmNeed = br.ReadUInt32()
        };
    }

    public static object ReadObj_R_Condition(BinaryReader br)
    {
        return Read_R_Condition(br);
    }

    // R_Doll
    public static R_Doll Read_R_Doll(BinaryReader br)
    {
        // The nine NumKind/NumMethod/NumValue ushorts are read as three consecutive triples of
        // kind, method and value, 18 bytes in all. They sit between the NewSign ushort and the
        // closing Description string.
        return new R_Doll
        {
            ID = br.ReadUInt16(),
            Name = ReadString(br),
            SpriteName = ReadString(br),
            EffectID = br.ReadUInt16(),
            Style = br.ReadByte(),
            Caption = ReadString(br),
            NewSign = br.ReadUInt16(),
            NumKind1 = br.ReadUInt16(),
            NumMethod1 = br.ReadUInt16(),
            NumValue1 = br.ReadUInt16(),
            NumKind2 = br.ReadUInt16(),
            NumMethod2 = br.ReadUInt16(),
            NumValue2 = br.ReadUInt16(),
            NumKind3 = br.ReadUInt16(),
            NumMethod3 = br.ReadUInt16(),
            NumValue3 = br.ReadUInt16(),
            Description = ReadString(br)
        };
    }

    public static object ReadObj_R_Doll(BinaryReader br)
    {
        return Read_R_Doll(br);
    }

    // R_DollAchieve
    public static R_DollAchieve Read_R_DollAchieve(BinaryReader br)
    {
        // Eleven fixed bytes: ushort, ushort, the Prize enum from one byte, then three ushorts. A
        // table of n records is 4 + 11n bytes.
        return new R_DollAchieve
        {
            ID = br.ReadUInt16(),
            AccumulateNum = br.ReadUInt16(),
            Prize = (R_DollAchieve.PrizeKind)br.ReadByte(),
            ItemID = br.ReadUInt16(),
            PrizeNum = br.ReadUInt16(),
            SignID = br.ReadUInt16()
        };
    }

    public static object ReadObj_R_DollAchieve(BinaryReader br)
    {
        return Read_R_DollAchieve(br);
    }

    // R_FAQ
    public static R_FAQ Read_R_FAQ(BinaryReader br)
    {
        // ReadBoolean takes one byte, and any nonzero value reads as true. ContentLabel is read
        // whether or not HasContentLabel is set, so every record carries that string's length
        // prefix even when the flag is false.
        return new R_FAQ
        {
            ID = br.ReadUInt16(),
            HasContentLabel = br.ReadBoolean(),
            Category = br.ReadByte(),
            CategoryName = ReadString(br),
            ContentLabel = ReadString(br),
            Content = ReadString(br)
        };
    }

    public static object ReadObj_R_FAQ(BinaryReader br)
    {
        return Read_R_FAQ(br);
    }

    // R_FBFeed
    public static R_FBFeed Read_R_FBFeed(BinaryReader br)
    {
        // A ushort followed by three strings. With all strings empty, a record is 2 + 3×4 = 14
        // bytes.
        return new R_FBFeed
        {
            ID = br.ReadUInt16(),
            Caption = ReadString(br),
            Content = ReadString(br),
            PictureUrl = ReadString(br)
        };
    }

    public static object ReadObj_R_FBFeed(BinaryReader br)
    {
        return Read_R_FBFeed(br);
    }

    // R_Gacha
    public static R_Gacha Read_R_Gacha(BinaryReader br)
    {
        // The two dates are stored as a ushort year followed by month, day, hour and minute bytes,
        // six bytes each. They are copied into fields as raw numbers; no date is built or
        // validated here.
        return new R_Gacha
        {
            No = br.ReadUInt16(),
            Name = ReadString(br),
            Kind = br.ReadByte(),
            PicName = ReadString(br),
            ShowIcon = br.ReadByte(),
            Amount = br.ReadUInt16(),
            StarItemID = br.ReadUInt16(),
            EndItemID = br.ReadUInt16(),
            LimitTimeIsOpen = br.ReadByte(),
            AddYear = br.ReadUInt16(),
            AddMonth = br.ReadByte(),
            AddDay = br.ReadByte(),
            AddHour = br.ReadByte(),
            AddMinute = br.ReadByte(),
            EndYear = br.ReadUInt16(),
            EndMonth = br.ReadByte(),
            EndDay = br.ReadByte(),
            EndHour = br.ReadByte(),
            EndMinute = br.ReadByte(),
            PriceKind = br.ReadByte(),
            Price = br.ReadUInt16()
        };
    }

    public static object ReadObj_R_Gacha(BinaryReader br)
    {
        return Read_R_Gacha(br);
    }

    // R_GachaContent
    public static R_GachaContent Read_R_GachaContent(BinaryReader br)
    {
        // Six fixed bytes (ushort, byte, byte, ushort), two strings, then Amount and TotalNumber
        // as two ushorts.
        return new R_GachaContent
        {
            No = br.ReadUInt16(),
            FlagshipIdx = br.ReadByte(),
            Kind = br.ReadByte(),
            ItemNo = br.ReadUInt16(),
            PicName = ReadString(br),
            ItemName = ReadString(br),
            Amount = br.ReadUInt16(),
            TotalNumber = br.ReadUInt16()
        };
    }

    public static object ReadObj_R_GachaContent(BinaryReader br)
    {
        return Read_R_GachaContent(br);
    }

    // R_GameInfomation
    public static R_GameInfomation Read_R_GameInfomation(BinaryReader br)
    {
        // Four time points are each a ushort year plus month, day and hour bytes, five bytes each
        // with no minute, 20 bytes in all. With all seven trailing strings and ActName empty, a
        // record is 1 + 4 + 20 + 11 + 28 = 64 bytes.
        return new R_GameInfomation
        {
            Index = br.ReadByte(),
            ActName = ReadString(br),
            signUPTimeSYY = br.ReadUInt16(),
            signUPTimeSMM = br.ReadByte(),
            signUPTimeSDD = br.ReadByte(),
            signUPTimeSHH = br.ReadByte(),
            signUPTimeEYY = br.ReadUInt16(),
            signUPTimeEMM = br.ReadByte(),
            signUPTimeEDD = br.ReadByte(),
            signUPTimeEHH = br.ReadByte(),
            TicketTimeSYY = br.ReadUInt16(),
            TicketTimeSMM = br.ReadByte(),
            TicketTimeSDD = br.ReadByte(),
            TicketTimeSHH = br.ReadByte(),
            TicketTimeEYY = br.ReadUInt16(),
            TicketTimeEMM = br.ReadByte(),
            TicketTimeEDD = br.ReadByte(),
            TicketTimeEHH = br.ReadByte(),
            TicketMark = br.ReadUInt16(),
            TicketNum = br.ReadByte(),
            TicketMarkC = br.ReadUInt16(),
            TicketMarkC2 = br.ReadUInt16(),
            TicketMarkC3 = br.ReadUInt16(),
            TicketMarkC4 = br.ReadUInt16(),
            TicketTime = ReadString(br),
            Rule = ReadString(br),
            PointNote = ReadString(br),
            WorksNote = ReadString(br),
            LinkNote = ReadString(br),
            MovieLink = ReadString(br),
            PropagandaPic = ReadString(br)
        };
    }

    public static object ReadObj_R_GameInfomation(BinaryReader br)
    {
        return Read_R_GameInfomation(br);
    }

    // R_Gift
    public static R_Gift Read_R_Gift(BinaryReader br)
    {
        // CanSend is read here as a raw byte, unlike R_Item, where CanSend is a one-byte boolean.
        // Both take one byte, but here the numeric value is kept.
        return new R_Gift
        {
            Index = br.ReadByte(),
            CanSend = br.ReadByte(),
            GiftName = ReadString(br),
            Kind = br.ReadByte(),
            Amount = br.ReadUInt16(),
            Charm = br.ReadUInt16(),
            IconName = ReadString(br),
            SendLight = br.ReadByte(),
            GetLight = br.ReadByte(),
            ItemNo = br.ReadUInt16()
        };
    }

    public static object ReadObj_R_Gift(BinaryReader br)
    {
        return Read_R_Gift(br);
    }

    // R_Item
    public static R_Item Read_R_Item(BinaryReader br)
    {
        // CanSend and CanSell each consume one byte through ReadBoolean. The Kind enum is cast
        // from a byte with no check that the value is defined.
        return new R_Item
        {
            ID = br.ReadUInt16(),
            Name = ReadString(br),
            Kind = (R_Item.ItemKind)br.ReadByte(),
            SpriteName = ReadString(br),
            Description = ReadString(br),
            CanSend = br.ReadBoolean(),
            CanSell = br.ReadBoolean(),
            SellGetGold = br.ReadUInt16()
        };
    }

    public static object ReadObj_R_Item(BinaryReader br)
    {
        return Read_R_Item(br);
    }

    // R_LIVEname
    public static R_LIVEname Read_R_LIVEname(BinaryReader br)
    {
        // A byte ID and a four-byte Point come before three strings, so the fixed part is five
        // bytes.
        return new R_LIVEname
        {
            ID = br.ReadByte(),
            Point = br.ReadUInt32(),
            StringA = ReadString(br),
            StringB = ReadString(br),
            StringC = ReadString(br)
        };
    }

    public static object ReadObj_R_LIVEname(BinaryReader br)
    {
        return Read_R_LIVEname(br);
    }

    // R_LeaderBoard
    public static R_LeaderBoard Read_R_LeaderBoard(BinaryReader br)
    {
        // Kind and ValueKind are adjacent bytes between the Title and ValueTitle strings.
        return new R_LeaderBoard
        {
            No = br.ReadByte(),
            Title = ReadString(br),
            Kind = br.ReadByte(),
            ValueKind = br.ReadByte(),
            ValueTitle = ReadString(br),
            BoardIcon = ReadString(br)
        };
    }

    public static object ReadObj_R_LeaderBoard(BinaryReader br)
    {
        return Read_R_LeaderBoard(br);
    }

    // R_Lock
    public static R_Lock Read_R_Lock(BinaryReader br)
    {
        // A ushort and one string: at least six bytes per record, when Word is empty.
        return new R_Lock
        {
            ID = br.ReadUInt16(),
            Word = ReadString(br)
        };
    }

    public static object ReadObj_R_Lock(BinaryReader br)
    {
        return Read_R_Lock(br);
    }

    // R_Lv
    public static R_Lv Read_R_Lv(BinaryReader br)
    {
        // Thirteen fixed bytes (2+4+4+1+1+1), no strings. For example, a ten-level table is 4 +
        // 130 = 134 bytes.
        return new R_Lv
        {
            Lv = br.ReadUInt16(),
            Exp = br.ReadUInt32(),
            Gold = br.ReadUInt32(),
            Cold = br.ReadByte(),
            ADCold = br.ReadByte(),
            ADKind = br.ReadByte()
        };
    }

    public static object ReadObj_R_Lv(BinaryReader br)
    {
        return Read_R_Lv(br);
    }

    // R_MailMsg
    public static R_MailMsg Read_R_MailMsg(BinaryReader br)
    {
        // Uses separate statements instead of an initializer, but the reads still run top to
        // bottom in wire order.
        R_MailMsg data = new R_MailMsg();
        data.ID = br.ReadUInt16();
        // Assumes the new R_MailMsg already holds a MailBonus array with at least five slots,
        // because this method writes into it without allocating one.
        data.MailBonus[0] = Read_MailBonus(br);
        data.MailBonus[1] = Read_MailBonus(br);
        data.MailBonus[2] = Read_MailBonus(br);
        data.MailBonus[3] = Read_MailBonus(br);
        // The five bonuses span 35 bytes (5 × 7) directly after the two-byte ID, so the Title
        // string's length prefix starts 37 bytes into the record.
        data.MailBonus[4] = Read_MailBonus(br);
        // Four strings follow the bonuses, each an Int32 length plus two bytes per code unit.
        data.Title = ReadString(br);
        data.Content = ReadString(br);
        data.SpriteName = ReadString(br);
        data.SpriteName2 = ReadString(br);
        // MessageID is the record's last byte, so the next record starts immediately after it.
        data.MessageID = br.ReadByte();
        return data;
    }

    /// <summary>
    /// Goes through the map like the other tables. The nested bonuses, however, bypass the map and
    /// call Read_MailBonus directly.
    /// </summary>
    public static object ReadObj_R_MailMsg(BinaryReader br)
    {
        return Read_R_MailMsg(br);
    }

    // R_Marquee
    public static R_Marquee Read_R_Marquee(BinaryReader br)
    {
        // A ushort ID and one string. This is the same layout as R_Lock and R_String.
        return new R_Marquee
        {
            ID = br.ReadUInt16(),
            Content = ReadString(br)
        };
    }

    public static object ReadObj_R_Marquee(BinaryReader br)
    {
        return Read_R_Marquee(br);
    }

    // R_MatchAD
    public static R_MatchAD Read_R_MatchAD(BinaryReader br)
    {
        // Sec is a single byte, so it holds 0 to 255. The remaining five strings are the content
        // and four answers, read in that order.
        return new R_MatchAD
        {
            ID = br.ReadByte(),
            Url = ReadString(br),
            Sec = br.ReadByte(),
            Content = ReadString(br),
            AnsA = ReadString(br),
            AnsB = ReadString(br),
            AnsC = ReadString(br),
            AnsD = ReadString(br)
        };
    }

    public static object ReadObj_R_MatchAD(BinaryReader br)
    {
        return Read_R_MatchAD(br);
    }

    // R_Message
    public static R_Message Read_R_Message(BinaryReader br)
    {
        // A ushort, a byte, three strings, and SoundID as the closing byte.
        return new R_Message
        {
            ID = br.ReadUInt16(),
            UIKind = br.ReadByte(),
            Title = ReadString(br),
            Msg1 = ReadString(br),
            Msg2 = ReadString(br),
            SoundID = br.ReadByte()
        };
    }

    public static object ReadObj_R_Message(BinaryReader br)
    {
        return Read_R_Message(br);
    }

    // R_Push
    public static R_Push Read_R_Push(BinaryReader br)
    {
        // TimeID and aheadMinute are one byte each, read between the ID and the Message string.
        return new R_Push
        {
            ID = br.ReadUInt16(),
            TimeID = br.ReadByte(),
            aheadMinute = br.ReadByte(),
            Message = ReadString(br)
        };
    }

    public static object ReadObj_R_Push(BinaryReader br)
    {
        return Read_R_Push(br);
    }

    // R_QA
    public static R_QA Read_R_QA(BinaryReader br)
    {
        // Four fixed bytes, then five strings. With all of them empty, a record is 4 + 5×4 = 24
        // bytes.
        return new R_QA
        {
            No = br.ReadUInt16(),
            Group = br.ReadByte(),
            Cate = br.ReadByte(),
            Question = ReadString(br),
            Ans1 = ReadString(br),
            Ans2 = ReadString(br),
            Ans3 = ReadString(br),
            Ans4 = ReadString(br)
        };
    }

    public static object ReadObj_R_QA(BinaryReader br)
    {
        return Read_R_QA(br);
    }

    // R_RouletteData
    public static R_RouletteData Read_R_RouletteData(BinaryReader br)
    {
        // Four fixed bytes (byte, byte, ushort) before the two strings, and four more (two
        // ushorts) after them.
        return new R_RouletteData
        {
            Index = br.ReadByte(),
            Kind = br.ReadByte(),
            Nums = br.ReadUInt16(),
            PicName = ReadString(br),
            Name = ReadString(br),
            HitCMark = br.ReadUInt16(),
            NumCMark = br.ReadUInt16()
        };
    }

    public static object ReadObj_R_RouletteData(BinaryReader br)
    {
        return Read_R_RouletteData(br);
    }

    // R_ShopItem
    public static R_ShopItem Read_R_ShopItem(BinaryReader br)
    {
        // ItemID is a length-prefixed string here, not a number. NTD is also read as a string. Num
        // takes four bytes, and the record ends with the DBMark and ShowIndex bytes.
        return new R_ShopItem
        {
            ID = br.ReadByte(),
            ItemID = ReadString(br),
            ItemName = ReadString(br),
            NTD = ReadString(br),
            Num = br.ReadUInt32(),
            TipType = br.ReadByte(),
            ItemPicName = ReadString(br),
            DBMark = br.ReadByte(),
            ShowIndex = br.ReadByte()
        };
    }

    public static object ReadObj_R_ShopItem(BinaryReader br)
    {
        return Read_R_ShopItem(br);
    }

    // R_Sound
    public static R_Sound Read_R_Sound(BinaryReader br)
    {
        // A single-byte ID, so a sound table can use at most 256 distinct IDs, followed by the
        // FileName string.
        return new R_Sound
        {
            ID = br.ReadByte(),
            FileName = ReadString(br)
        };
    }

    public static object ReadObj_R_Sound(BinaryReader br)
    {
        return Read_R_Sound(br);
    }

    // R_String
    public static R_String Read_R_String(BinaryReader br)
    {
        // A ushort ID and one string, at least six bytes per record.
        return new R_String
        {
            ID = br.ReadUInt16(),
            Text = ReadString(br)
        };
    }

    public static object ReadObj_R_String(BinaryReader br)
    {
        return Read_R_String(br);
    }

    // R_Time
    public static R_Time Read_R_Time(BinaryReader br)
    {
        // Fifteen fixed bytes: the ID (2), a start and an end each made of a ushort year plus four
        // bytes (6 each), and the Week byte (1). A table of n records is 4 + 15n bytes.
        return new R_Time
        {
            ID = br.ReadUInt16(),
            sYear = br.ReadUInt16(),
            sMonth = br.ReadByte(),
            sDay = br.ReadByte(),
            sHour = br.ReadByte(),
            sMinute = br.ReadByte(),
            eYear = br.ReadUInt16(),
            eMonth = br.ReadByte(),
            eDay = br.ReadByte(),
            eHour = br.ReadByte(),
            eMinute = br.ReadByte(),
            Week = br.ReadByte()
        };
    }

    public static object ReadObj_R_Time(BinaryReader br)
    {
        return Read_R_Time(br);
    }

    // R_Title
    public static R_Title Read_R_Title(BinaryReader br)
    {
        // Meili takes four bytes between the ID and the Image string. Star is the closing byte.
        return new R_Title
        {
            ID = br.ReadUInt16(),
            Meili = br.ReadUInt32(),
            Image = ReadString(br),
            Star = br.ReadByte()
        };
    }

    public static object ReadObj_R_Title(BinaryReader br)
    {
        return Read_R_Title(br);
    }

    // R_VideoAD
    public static R_VideoAD Read_R_VideoAD(BinaryReader br)
    {
        // Platform and LinkKind are single bytes on either side of the first string. weburl ends
        // the record.
        return new R_VideoAD
        {
            Id = br.ReadByte(),
            Platform = br.ReadByte(),
            youtube = ReadString(br),
            LinkKind = br.ReadByte(),
            weburl = ReadString(br)
        };
    }

    public static object ReadObj_R_VideoAD(BinaryReader br)
    {
        return Read_R_VideoAD(br);
    }

    // R_admission
    public static R_admission Read_R_admission(BinaryReader br)
    {
        // Eight fixed bytes (Idx 2, Platform 1, Kind 1, Allow 2, End 2), five strings, RKind and
        // RewordNum (5 bytes), four more strings, then QANo and ShowIdx. With every string empty,
        // a record is 8 + 20 + 5 + 16 + 2 = 51 bytes. Kind is one byte, and Notify, InstID and
        // StoreLink are the texts that ADDescItem shows or uses.
        return new R_admission
        {
            Idx = br.ReadUInt16(),
            Platform = br.ReadByte(),
            Kind = br.ReadByte(),
            Allow = br.ReadUInt16(),
            End = br.ReadUInt16(),
            Icon = ReadString(br),
            Name = ReadString(br),
            MNote = ReadString(br),
            RNote = ReadString(br),
            Notify = ReadString(br),
            RKind = br.ReadByte(),
            RewordNum = br.ReadUInt32(),
            InstID = ReadString(br),
            StoreLink = ReadString(br),
            MovieLink = ReadString(br),
            Pic = ReadString(br),
            QANo = br.ReadByte(),
            ShowIdx = br.ReadByte()
        };
    }

    /// <summary>
    /// This is the wrapper that fills the mission data ADDescItem indexes. Registering R_admission
    /// in the map is what lets Load&lt;R_admission&gt; produce records instead of nulls.
    /// </summary>
    public static object ReadObj_R_admission(BinaryReader br)
    {
        return Read_R_admission(br);
    }
}
