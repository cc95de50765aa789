/*
 * Keeps the user's settings in one serializable Preference object, stored as JSON under a single
 * PlayerPrefs key. Self gets the instance from CommonObject and loads the saved settings only on
 * first access. The property setters only change memory, so SavePrefs must be called for a change
 * to survive a restart.
 */
using UnityEngine;

public class SystemPreference
{
    private const string PREFS_KEY = "SystemPreference";

    private static SystemPreference _Self;
    public static SystemPreference Self
    {
        get
        {
            if (_Self == null)
            {
                _Self = CommonObject<SystemPreference>.Object;
                _Self.GetPrefs();
            }
            return _Self;
        }
    }

    [System.Serializable]
    public class Preference
    {
        // Music
        public bool MusicIsOn = true;
        // Sound
        public bool SoundIsOn = true;
        // KanbanSound
        public bool KanbanSoundIsOn = true;
        // ChatRoomMsg
        public bool ChatRoomMsgIsOn = true;
        //VideoQuality
        public int VideoQuality = 360;

        //Barrage
        public bool BarrageIsOn = true;

        public bool AliasNameIsOn = true;
    }

    private Preference _Preference = new Preference();

    public void GetPrefs()
    {
        string dataString = PlayerPrefs.GetString(PREFS_KEY, string.Empty);
        // FromJsonOverwrite only replaces the fields present in the stored JSON, so any other
        // field keeps its default, such as VideoQuality 360.
        JsonUtility.FromJsonOverwrite(dataString, _Preference);
    }

    public void SavePrefs()
    {
        string dataString = JsonUtility.ToJson(_Preference);
        PlayerPrefs.SetString(PREFS_KEY, dataString);
    }

    public bool MusicIsOn { get { return _Preference.MusicIsOn; } set { _Preference.MusicIsOn = value; } }

    public bool SoundIsOn { get { return _Preference.SoundIsOn; } set{ _Preference.SoundIsOn = value; } }

    public bool KanbanSoundIsOn { get { return _Preference.KanbanSoundIsOn; } set { _Preference.KanbanSoundIsOn = value; } }

    public bool ChatRoomMsgIsOn { get { return _Preference.ChatRoomMsgIsOn; } set { _Preference.ChatRoomMsgIsOn = value; } }

    /// <summary>
    /// SignUpRuleInfo passes this value to the video URL request.
    /// </summary>
    public int VideoQuality { get { return _Preference.VideoQuality; } set { _Preference.VideoQuality = value; } }

    public bool BarrageIsOn { get { return _Preference.BarrageIsOn; } set { _Preference.BarrageIsOn = value; } }

    public bool AliasNameIsOn { get { return _Preference.AliasNameIsOn; } set { _Preference.AliasNameIsOn = value; } }


}
