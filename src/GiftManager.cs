/*
 * Single shared instance, created on first use. It holds the gift rows that can be sent, the card
 * ID that sends target, the WaitToSend flag read by the gift screens and a queue of received gift
 * IDs that are handed out in groups.
 */
using System.Collections.Generic;

public class GiftManager
{
    static GiftManager _instance = null;
    public uint NowCardID;
    public bool WaitToSend = false;
    List<R_Gift> R_GiftList = new List<R_Gift>();

    List<byte> GetLightList = new List<byte>();
    List<byte> ShowLight = new List<byte>();

    private GiftManager()
    {
        Init();
    }

    /// <summary>
    /// Adds a small gift light to a screen's lights under the time it expires, three seconds from
    /// now; a time already taken is moved on by one tick, so lights shown together never share a key.
    /// </summary>
    public static void AddLight(Dictionary<System.DateTime, UnityEngine.GameObject> lights, UnityEngine.GameObject light)
    {
        System.DateTime expire = System.DateTime.Now.AddSeconds(3);
        while (lights.ContainsKey(expire))
            expire = expire.AddTicks(1);
        lights.Add(expire, light);
    }

    public static GiftManager Instance
    {
        get
        {
            if (_instance == null)
                _instance = new GiftManager();
            return _instance;
        }
    }

    private void Init()
    {
        var data = TableData.GetList<R_Gift>();
        for (int i = 0; i < data.Count; i++)
        {
            // Rows whose CanSend is 0 are left out of both the list and GiftNum.
            if (data[i].CanSend != 0)
                R_GiftList.Add(data[i]);
        }
        data = null;
    }

    public int GiftNum
    {
        get { return R_GiftList.Count; }
    }

    public List<R_Gift> GiftList
    {
        get { return R_GiftList; }
    }

    public void SetGiftList(byte GiftID)
    {
        GetLightList.Add(GiftID);
    }

    public bool HasShow
    {
        get { return GetLightList.Count != 0; }
    }

    public List<byte> ShowGetGift()
    {
        List<byte> LastList = new List<byte>();
        byte ShowID = 0;
        ShowLight.Clear();
        // Needs a non-empty queue, and TryShowGetGiftLight checks HasShow first.
        ShowID = GetLightList[0];
        // Takes every entry equal to the first ID and keeps the rest in order: a queue of [5, 2,
        // 5, 7] returns [5, 5] and leaves [2, 7].
        for (int i = 0; i < GetLightList.Count; i++)
        {
            if (GetLightList[i] == ShowID)
                ShowLight.Add(GetLightList[i]);
            else
                LastList.Add(GetLightList[i]);
        }
        GetLightList.Clear();
        GetLightList.AddRange(LastList);
        LastList.Clear();
        LastList = null;
        // The same ShowLight list is returned on every call, and the next call clears it.
        return ShowLight;
    }

    public bool TryShowGetGiftLight(out List<byte> getGiftLight)
    {
        getGiftLight = null;
        if(!HasShow)
        {
            return HasShow;
        }

        getGiftLight = ShowGetGift();
        return true;
    }
}
