#!/usr/bin/env python3
"""Writes the game tables <R_Name>.dat from tables.json (same folder) and ../UpdateList.xml.

Binary layout read by TableDataReader.Load<T>: u16 format ID, i16 row count, then the rows with
their fields in the order below, little-endian. Codes: B u8, H u16, I u32, ? bool (1 byte),
S string (i32 count of UTF-16 code units, then UTF-16LE), M five MailBonus (u8 RewardType,
u16 ID, u32 Amount). Missing fields in tables.json are written as 0 or "".
"""
import json
import os
import struct

SCHEMA = {
    "R_AD": [("ID", "B"), ("Platform", "B"), ("Show", "B"), ("DaySign", "H"), ("Click", "B"), ("SpriteName", "S"), ("Url", "S")],
    "R_admission": [("Idx", "H"), ("Platform", "B"), ("Kind", "B"), ("Allow", "H"), ("End", "H"), ("Icon", "S"), ("Name", "S"), ("MNote", "S"), ("RNote", "S"), ("Notify", "S"), ("RKind", "B"), ("RewordNum", "I"), ("InstID", "S"), ("StoreLink", "S"), ("MovieLink", "S"), ("Pic", "S"), ("QANo", "B"), ("ShowIdx", "B")],
    "R_Announcement": [("Id", "B"), ("Kind", "B"), ("Open_hour", "B"), ("Open_min", "B"), ("End_hour", "B"), ("End_min", "B")],
    "R_BarMission": [("No", "B"), ("Kind", "B"), ("Act", "B"), ("Mark", "H"), ("MarkNum", "H"), ("EndMark", "H"), ("PicName", "S"), ("Desc", "S"), ("Reward", "S"), ("RewardKind", "B"), ("RewardNum", "H")],
    "R_Bulletin": [("ID", "H"), ("Platform", "B"), ("PicName", "S"), ("Desc", "S"), ("LinkKind", "B"), ("URL", "S")],
    "R_CardGame": [("ID", "H"), ("StageName", "S"), ("Cost", "H"), ("StageRoll", "S"), ("StageTime", "H"), ("StartPanel", "B"), ("endPanel", "B"), ("DaySignID", "H"), ("DaySignData", "H"), ("ScoreD", "H"), ("ScoreC", "H"), ("ScoreB", "H"), ("ScoreA", "H")],
    "R_Condition": [("No", "B"), ("Title", "S"), ("Contend", "S"), ("Icon", "S"), ("LVNeed", "B"), ("CharmNeed", "I")],
    "R_Doll": [("ID", "H"), ("Name", "S"), ("SpriteName", "S"), ("EffectID", "H"), ("Style", "B"), ("Caption", "S"), ("NewSign", "H"), ("NumKind1", "H"), ("NumMethod1", "H"), ("NumValue1", "H"), ("NumKind2", "H"), ("NumMethod2", "H"), ("NumValue2", "H"), ("NumKind3", "H"), ("NumMethod3", "H"), ("NumValue3", "H"), ("Description", "S")],
    "R_DollAchieve": [("ID", "H"), ("AccumulateNum", "H"), ("Prize", "B"), ("ItemID", "H"), ("PrizeNum", "H"), ("SignID", "H")],
    "R_FAQ": [("ID", "H"), ("HasContentLabel", "?"), ("Category", "B"), ("CategoryName", "S"), ("ContentLabel", "S"), ("Content", "S")],
    "R_FBFeed": [("ID", "H"), ("Caption", "S"), ("Content", "S"), ("PictureUrl", "S")],
    "R_Gacha": [("No", "H"), ("Name", "S"), ("Kind", "B"), ("PicName", "S"), ("ShowIcon", "B"), ("Amount", "H"), ("StarItemID", "H"), ("EndItemID", "H"), ("LimitTimeIsOpen", "B"), ("AddYear", "H"), ("AddMonth", "B"), ("AddDay", "B"), ("AddHour", "B"), ("AddMinute", "B"), ("EndYear", "H"), ("EndMonth", "B"), ("EndDay", "B"), ("EndHour", "B"), ("EndMinute", "B"), ("PriceKind", "B"), ("Price", "H")],
    "R_GachaContent": [("No", "H"), ("FlagshipIdx", "B"), ("Kind", "B"), ("ItemNo", "H"), ("PicName", "S"), ("ItemName", "S"), ("Amount", "H"), ("TotalNumber", "H")],
    "R_GameInfomation": [("Index", "B"), ("ActName", "S"), ("signUPTimeSYY", "H"), ("signUPTimeSMM", "B"), ("signUPTimeSDD", "B"), ("signUPTimeSHH", "B"), ("signUPTimeEYY", "H"), ("signUPTimeEMM", "B"), ("signUPTimeEDD", "B"), ("signUPTimeEHH", "B"), ("TicketTimeSYY", "H"), ("TicketTimeSMM", "B"), ("TicketTimeSDD", "B"), ("TicketTimeSHH", "B"), ("TicketTimeEYY", "H"), ("TicketTimeEMM", "B"), ("TicketTimeEDD", "B"), ("TicketTimeEHH", "B"), ("TicketMark", "H"), ("TicketNum", "B"), ("TicketMarkC", "H"), ("TicketMarkC2", "H"), ("TicketMarkC3", "H"), ("TicketMarkC4", "H"), ("TicketTime", "S"), ("Rule", "S"), ("PointNote", "S"), ("WorksNote", "S"), ("LinkNote", "S"), ("MovieLink", "S"), ("PropagandaPic", "S")],
    "R_Gift": [("Index", "B"), ("CanSend", "B"), ("GiftName", "S"), ("Kind", "B"), ("Amount", "H"), ("Charm", "H"), ("IconName", "S"), ("SendLight", "B"), ("GetLight", "B"), ("ItemNo", "H")],
    "R_Item": [("ID", "H"), ("Name", "S"), ("Kind", "B"), ("SpriteName", "S"), ("Description", "S"), ("CanSend", "?"), ("CanSell", "?"), ("SellGetGold", "H")],
    "R_LeaderBoard": [("No", "B"), ("Title", "S"), ("Kind", "B"), ("ValueKind", "B"), ("ValueTitle", "S"), ("BoardIcon", "S")],
    "R_LIVEname": [("ID", "B"), ("Point", "I"), ("StringA", "S"), ("StringB", "S"), ("StringC", "S")],
    "R_Lock": [("ID", "H"), ("Word", "S")],
    "R_Lv": [("Lv", "H"), ("Exp", "I"), ("Gold", "I"), ("Cold", "B"), ("ADCold", "B"), ("ADKind", "B")],
    "R_MailMsg": [("ID", "H"), ("MailBonus", "M"), ("Title", "S"), ("Content", "S"), ("SpriteName", "S"), ("SpriteName2", "S"), ("MessageID", "B")],
    "R_Marquee": [("ID", "H"), ("Content", "S")],
    "R_MatchAD": [("ID", "B"), ("Url", "S"), ("Sec", "B"), ("Content", "S"), ("AnsA", "S"), ("AnsB", "S"), ("AnsC", "S"), ("AnsD", "S")],
    "R_Message": [("ID", "H"), ("UIKind", "B"), ("Title", "S"), ("Msg1", "S"), ("Msg2", "S"), ("SoundID", "B")],
    "R_Push": [("ID", "H"), ("TimeID", "B"), ("aheadMinute", "B"), ("Message", "S")],
    "R_QA": [("No", "H"), ("Group", "B"), ("Cate", "B"), ("Question", "S"), ("Ans1", "S"), ("Ans2", "S"), ("Ans3", "S"), ("Ans4", "S")],
    "R_RouletteData": [("Index", "B"), ("Kind", "B"), ("Nums", "H"), ("PicName", "S"), ("Name", "S"), ("HitCMark", "H"), ("NumCMark", "H")],
    "R_ShopItem": [("ID", "B"), ("ItemID", "S"), ("ItemName", "S"), ("NTD", "S"), ("Num", "I"), ("TipType", "B"), ("ItemPicName", "S"), ("DBMark", "B"), ("ShowIndex", "B")],
    "R_Sound": [("ID", "B"), ("FileName", "S")],
    "R_String": [("ID", "H"), ("Text", "S")],
    "R_Time": [("ID", "H"), ("sYear", "H"), ("sMonth", "B"), ("sDay", "B"), ("sHour", "B"), ("sMinute", "B"), ("eYear", "H"), ("eMonth", "B"), ("eDay", "B"), ("eHour", "B"), ("eMinute", "B"), ("Week", "B")],
    "R_Title": [("ID", "H"), ("Meili", "I"), ("Image", "S"), ("Star", "B")],
    "R_VideoAD": [("Id", "B"), ("Platform", "B"), ("youtube", "S"), ("LinkKind", "B"), ("weburl", "S")],
}

FORMAT_ID = 1


def pack(kind, value):
    if kind == "S":
        data = (value or "").encode("utf-16-le")
        return struct.pack("<i", len(data) // 2) + data
    if kind == "M":
        bonus = (value or []) + [{}] * (5 - len(value or []))
        return b"".join(struct.pack("<BHI", b.get("RewardType", 0), b.get("ID", 0), b.get("Amount", 0)) for b in bonus[:5])
    return struct.pack("<" + kind, value or 0)


def main():
    here = os.path.dirname(os.path.abspath(__file__))
    with open(os.path.join(here, "tables.json"), encoding="utf-8") as f:
        tables = json.load(f)
    for name, fields in SCHEMA.items():
        rows = tables.get(name, [])
        out = struct.pack("<Hh", FORMAT_ID, len(rows))
        for row in rows:
            out += b"".join(pack(kind, row.get(field)) for field, kind in fields)
        with open(os.path.join(here, name + ".dat"), "wb") as f:
            f.write(out)
    with open(os.path.join(here, "..", "UpdateList.xml"), "w", encoding="utf-8", newline="\n") as f:
        f.write("<UpdateList>\n")
        for name in SCHEMA:
            f.write("  <File Path=\"dat/%s.dat\" />\n" % name)
        f.write("</UpdateList>\n")


if __name__ == "__main__":
    main()
