/// <summary>
/// Lazily created singleton that records which upload flow the recording screen serves. OpenUI
/// stores the state and song index, then shows the RecordedVideoUI, which it fetches only once.
/// After an upload, Send_Protocol_UploadURL sends a sign-up, or in EditSong state an edit carrying
/// the stored index.
/// </summary>
public class RecordedVideo {
    public enum RecordedVideoState
    {
        SignUP,
        EditSong
    }

    private static RecordedVideo _instant;
    public RecordedVideoState State;
    public byte SongIndex;

    public static RecordedVideo Instant
    {
        get {
            if (_instant == null) {
                _instant = new RecordedVideo();
            }
            return _instant;
        }
    }

    private RecordedVideoUI _UI;

    public void OpenUI(RecordedVideoState state, byte index)
    {
        State = state;
        SongIndex = index;

        if (!_UI)
        {
            _UI = UIStation.Class<RecordedVideoUI>();
        }
        _UI.Show();
    }

    public void CloseUI()
    {
        if (_UI)
        {
            _UI.Hide();
        }
        // SongIndex goes back to 0 here, but State keeps its last value until the next OpenUI.
        SongIndex = 0;
    }

    public void Send_Protocol_UploadURL(string SongName, string URL)
    {
        if (State == RecordedVideoState.SignUP)
        {
            PlayerControl.CurrentControl.SendSignUp(SongName, URL);
        }
        else if (State == RecordedVideoState.EditSong)
        {
            PlayerControl.CurrentControl.SendEdit(SongIndex, SongName, URL);
        }
    }
}
