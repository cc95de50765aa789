/*
 * Keeps, for each player card, a record of which bulletins were present when last saved and
 * whether this is the player's first time in the game, stored as JSON in PlayerPrefs. SaveBulliten
 * packs the current bulletin IDs into a 32-byte bit mask, and CheckBulliten compares that mask
 * against MapManager's current bulletin list. The Self accessor loads the saved data on first use,
 * so PlayerControl's player data must be available by then.
 */
using System.Collections.Generic;
using UnityEngine;

public class NoticeSave{
    [System.Serializable]
    public class Saved
    {
        /// <summary>
        /// Bit m of byte n stands for bulletin ID 8*n+m+1, so the 32 bytes cover IDs 1 to 256.
        /// </summary>
        public byte[] BulletinMark = new byte[32];
        public bool FirstInGame = true;
    }
    private const string PREFS_KEY = "NoticeSave";

    static NoticeSave _Self;

    Saved _Saved = new Saved();


    public static NoticeSave Self
    {
        get
        {
            if (_Self==null)
            {
                _Self = CommonObject<NoticeSave>.Object;
                _Self.GetPrefs();
            }
            return _Self;
        }
    }

    public void GetPrefs()
    {
        // The card ID is appended to the key, so each card keeps separate notice data on the same
        // device.
        string r_Saved = PlayerPrefs.GetString(PREFS_KEY + PlayerControl.CurrentControl.PlayerData.CardID.ToString(), string.Empty);
        JsonUtility.FromJsonOverwrite(r_Saved, _Saved);
    }

    public void SavePrefs()
    {
        string r_Saved = JsonUtility.ToJson(_Saved);
        PlayerPrefs.SetString(PREFS_KEY + PlayerControl.CurrentControl.PlayerData.CardID.ToString(), r_Saved);
    }

    public bool FirstIn
    {
        get { return _Saved.FirstInGame; }
        set 
        {
            _Saved.FirstInGame = value;
            // Every assignment is written to PlayerPrefs at once.
            SavePrefs();
        }
    }

    /// <summary>
    /// Returns true when the mask is all zero, meaning nothing has been saved yet, or when some
    /// saved ID no longer appears in BulletinData. IDs added to BulletinData since the last save do
    /// not by themselves make it true.
    /// </summary>
    public bool CheckBulliten()
    {
        bool Result = false;
        int Sum = 0;
        for (int i = 0; i < _Saved.BulletinMark.Length; i++)
        {
            Sum += _Saved.BulletinMark[i];
            if (_Saved.BulletinMark[i] == 0)
            {
                continue;
            }
            if (BitCheck(i, _Saved.BulletinMark[i]))
            {
                Result = true;
            }
        }
        // Bytes are never negative, so a zero sum means every byte is zero.
        if (Sum==0)
        {
            return true;
        }
        return Result;
    }

    bool BitCheck(int Idx, byte CheckByte)
    {
        for (int i = 0; i < 8; i++)
        {
            if (CommonFunction.GetBit(CheckByte, (byte)i) == false)
            {
                continue;
            }
            // Rebuilds the bulletin ID from the byte index and bit position, the inverse of the
            // split in SaveBulliten; byte 1, bit 1 gives ID 10.
            if (CompareData(8*Idx+(i+1)))
            {
                return true;
            }
            
        }
        return false;
    }

    /// <summary>
    /// True when the ID is absent from the current bulletin list.
    /// </summary>
    bool CompareData(int Idx)
    {
        List<R_Bulletin> tBulletins = MapManager.Instance.BulletinData;
        for (int i = 0; i < tBulletins.Count; i++)
        {
            if (Idx==tBulletins[i].ID)
            {
                return false;
            }
        }
        return true;
    }

    public void SaveBulliten()
    {
        List<R_Bulletin> tBulletins = MapManager.Instance.BulletinData;
        for(int i=0;i<_Saved.BulletinMark.Length;i++)
        {
            // Clears the mask first, so IDs no longer in BulletinData drop out of the saved
            // record.
            _Saved.BulletinMark[i] = 0;
        }
        for (int i = 0; i < tBulletins.Count; i++)
        {
            // For example, ID 10 gives n=1 and m=1, so byte 1 gains bit value 2. IDs of 0 or
            // below, or above 256, are skipped by the check that follows.
            int n = (tBulletins[i].ID - 1) / 8;
            int m = (tBulletins[i].ID - 1) % 8;
            if (tBulletins[i].ID <= 0 || n>=_Saved.BulletinMark.Length)
            {
                continue;
            }
            _Saved.BulletinMark[n] += (byte)(1 << m);
        }
        SavePrefs();
    }
}
