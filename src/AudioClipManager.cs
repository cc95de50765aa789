/*
 * Adds two audio sources to the persistent singleton's object: a looping one for background music
 * and one for one-shot effects. Clips are looked up by id in the sound table and then loaded from
 * Resources. Mute state comes from the system preferences and is applied again whenever
 * UpdatePreference is called.
 */
using UnityEngine;

// 音效與背景音樂 (音檔依 R_Sound 讀取，開關依系統設定)
public class AudioClipManager : UnitySingletonPersistent<AudioClipManager>
{
    private AudioSource _music;
    private AudioSource _sound;

    protected override void Awake()
    {
        base.Awake();
        _music = gameObject.AddComponent<AudioSource>();
        _music.loop = true;
        _sound = gameObject.AddComponent<AudioSource>();
        // Must run after both sources exist, because it sets their mute flags.
        UpdatePreference();
    }

    AudioClip GetClip(int id)
    {
        R_Sound data = TableData.GetData<R_Sound>(id);
        // An unknown id yields null, which PlaySound skips.
        return data == null ? null : Resources.Load<AudioClip>(GlobalPath.DIR_SOUND + data.FileName);
    }

    // 依系統設定開關音樂與音效
    public void UpdatePreference()
    {
        _music.mute = !SystemPreference.Self.MusicIsOn;
        _sound.mute = !SystemPreference.Self.SoundIsOn;
    }

    public void PlaySound(int id)
    {
        AudioClip clip = GetClip(id);
        if (clip)
        {
            _sound.PlayOneShot(clip);
        }
    }

    public void PlaySound(eSoundItem id)
    {
        PlaySound((int)id);
    }

    // 換成指定的背景音樂並播放
    public void PlayMusic(ushort id)
    {
        _music.clip = GetClip(id);
        _music.Play();
    }

    // 小遊戲背景音樂從頭播放
    public void CardGamePlayBGM()
    {
        _music.Stop();
        _music.Play();
    }

    public void PauseBGM()
    {
        _music.Pause();
    }

    public void StopBGM()
    {
        _music.Stop();
    }
}
