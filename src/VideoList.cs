/*
 * Keeps one lazily created list of SongData, loaded from PlayerPrefs on first access and saved
 * again whenever entries are added or removed. Each entry is stored as a chain of keys: position
 * string to song name, name to Url, Url to CardID as an int, and CardID string to FBID, with
 * "SongListCount" holding the length. Adds and removes refresh the VideoListUI and rebuild the
 * shuffled order only after OpenUI has fetched the UI. GetSongIndex turns Pre/Next requests into
 * list positions, in list order or through the shuffled order.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class VideoList
{

    /// <summary>
    /// Created by Instance on first read, and the private constructor allows no other copy.
    /// </summary>
    static VideoList _instance;

    VideoListUI _UI;
    List<SongData> VideoList_SongData = new List<SongData>();
    /// <summary>
    /// Shuffled play order holding list positions, used only while VideoRandomBool is set.
    /// </summary>
    List<int> VideoListInt = new List<int>();
    bool VideoRandomBool = false;
    /// <summary>
    /// While true, AddList rejects every new entry with "error".
    /// </summary>
    public bool CheckBool = false;

    VideoList()
    {
        ReadRegedit();
    }

    public static VideoList Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new VideoList();
            }
            return _instance;
        }
    }

    public void OpenUI()
    {
        // The UI reference is set only here, so before OpenUI runs, AddList and RemoveList change
        // data and storage without refreshing any view.
        if (!_UI) _UI = UIStation.Class<VideoListUI>();
        Debug.Log("_SongData : " + VideoList_SongData.Count);
        foreach (SongData _Data in VideoList_SongData)
        {
            Debug.Log("Name : " + _Data.SongName + " / Url : " + _Data.Url);
        }
        if (VideoList_SongData.Count == 0)
        {
            _UI.NoSong();
        }
    }

    public bool FindVideoList(string VideoName)
    {
        foreach(SongData _Data in VideoList_SongData)
        {
            if(_Data.SongName == VideoName)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns false with Str "same" for a duplicate name, false with "error" at 1000 entries or
    /// when CheckBool is set, otherwise saves and returns true with Str "null".
    /// </summary>
    public bool AddList(SongData Data, out string Str)
    {
        foreach (SongData _Data in VideoList_SongData)
        {
            if (_Data.SongName == Data.SongName)
            {
                Str = "same";
                return false;
            }
        }

        if (VideoList_SongData.Count < 1000 && !CheckBool)
        {
            VideoList_SongData.Add(Data);

            PlayerPrefs.SetInt("SongListCount", VideoList_SongData.Count);

            // The new entry's position is Count - 1, so the fourth song goes under key "3".
            PlayerPrefs.SetString((VideoList_SongData.Count - 1).ToString(), Data.SongName);
            PlayerPrefs.SetString(Data.SongName, Data.Url);
            PlayerPrefs.SetInt(Data.Url, System.Convert.ToInt32(Data.CardID));

            PlayerPrefs.SetString(Data.CardID.ToString(), Data.FBID);

            if (_UI != null)
            {
                _UI.ResetList();
                // Without a UI this reshuffle is skipped, and VideoListInt keeps its old order.
                RandomVideo();
            }
            Str = "null";
            return true;
        }
        else
        {
            Str = "error";
            return false;
        }
    }

    public void RemoveList(string Name)
    {
        // Ends as the removed entry's position, or as the list length if no name matched.
        int Idx = 0;
        foreach (SongData _Data in VideoList_SongData)
        {
            if(_Data.SongName == Name)
            {
                VideoList_SongData.Remove(_Data);
                break;
            }
            Idx++;
        }

        int ListCount = VideoList_SongData.Count;
        PlayerPrefs.SetInt("SongListCount", ListCount);

        // Rewrites the index keys so positions stay contiguous once the gap closes.
        for (int i = 0; i < ListCount; i++)
        {
            PlayerPrefs.SetString(i.ToString(), VideoList_SongData[i].SongName);
        }

        // Walks the name chain from its deepest link first, since each lookup needs the shallower
        // key to still exist.
        PlayerPrefs.DeleteKey(PlayerPrefs.GetString(PlayerPrefs.GetString(Name)));
        PlayerPrefs.DeleteKey(PlayerPrefs.GetString(Name));
        PlayerPrefs.DeleteKey(Name);
        // The old last index key, now past the end, such as "4" after five songs drop to four.
        PlayerPrefs.DeleteKey(ListCount.ToString());

        if (_UI != null)
        {
            _UI.ResetList();
            RandomVideo();
            _UI.CheckVideoIndex(Idx);

            if (VideoList_SongData.Count == 0)
            {
                _UI.NoSong();
            }
        }
    }

    void ReadRegedit()
    {
        VideoList_SongData.Clear();
        int ListCount = PlayerPrefs.GetInt("SongListCount");
        Debug.Log("ListCount : " + ListCount);
        for (int i = 0; i < ListCount; i++)
        {
            SongData Data = new SongData();

            Data.SongName = PlayerPrefs.GetString(i.ToString());
            Data.Url = PlayerPrefs.GetString(Data.SongName);
            Data.CardID = (uint)PlayerPrefs.GetInt(Data.Url);
            Data.FBID = PlayerPrefs.GetString(Data.CardID.ToString());

            VideoList_SongData.Add(Data);
        }

        foreach(SongData _Data in VideoList_SongData)
        {
            Debug.Log("Name : " + _Data.SongName + " / Url : " + _Data.Url + " / ID : " + _Data.CardID);
        }
    }

    public List<SongData> GetData
    {
        get
        {
            return VideoList_SongData;
        }
        set
        {
            VideoList_SongData = value;
        }
    }

    public void setRandomBool(bool Bool)
    {
        VideoRandomBool = Bool;
        if (VideoRandomBool)
        {
            RandomVideo();
        }
        else
        {
            VideoListInt.Clear();
        }
    }
    public bool GetRandomBool
    {
        get
        {
            return VideoRandomBool;
        }
    }

    /// <summary>
    /// Draws random positions and redraws whenever a draw already appears earlier. Setting j to -1
    /// makes the loop's j++ restart the check at 0. An empty list leaves the order empty.
    /// </summary>
    void RandomVideo()
    {
        VideoListInt.Clear();
        for (int i = 0; i < VideoList_SongData.Count; i++)
        {
            int Rnd = UnityEngine.Random.Range(0, VideoList_SongData.Count);

            for (int j = 0; j < i; j++)
            {
                if (VideoListInt[j] == Rnd)
                {
                    Rnd = UnityEngine.Random.Range(0, VideoList_SongData.Count);
                    j = -1;
                    continue;
                }
            }

            VideoListInt.Add(Rnd);
        }
    }

    public int GetSongIndex(string str, int NowVideoIdx)
    {
        Debug.Log(str + " / " + VideoRandomBool);

        // Wraps around, so with five songs Next from 4 gives 0 and Pre from 0 gives 4.
        if (!VideoRandomBool)
        {
            if (str == "Pre")
            {
                if (NowVideoIdx == 0)
                {
                    return VideoList_SongData.Count - 1;
                }
                else
                {
                    return NowVideoIdx - 1;
                }
            }
            else if (str == "Next")
            {
                if (NowVideoIdx == VideoList_SongData.Count - 1)
                {
                    return 0;
                }
                else
                {
                    return NowVideoIdx + 1;
                }
            }
        }
        else if (VideoRandomBool)
        {
            if (str == "Pre")
            {
                // A position missing from the order (IndexOf -1) counts as the start, so Pre jumps
                // to the last shuffled entry.
                if (VideoListInt.IndexOf(NowVideoIdx) <= 0)
                {
                    return VideoListInt[VideoListInt.Count - 1];
                }
                else
                {
                    return VideoListInt[VideoListInt.IndexOf(NowVideoIdx) - 1];
                }
            }
            else if (str == "Next")
            {
                if (VideoListInt.IndexOf(NowVideoIdx) == VideoListInt.Count - 1)
                {
                    // At the end of the shuffled order a new order is drawn, and playback starts
                    // from its first entry.
                    RandomVideo();
                    return VideoListInt[0];
                }
                else
                {
                    return VideoListInt[VideoListInt.IndexOf(NowVideoIdx) + 1];
                }
            }
        }
        // Reached for any str other than "Pre" or "Next".
        return 0;
    }

}
