/*
 * Runs the vote-record screen. Create reads the player's vote count, asks RecordVoting to load
 * info and requests the recent list, then either shows an empty state or wires two toggles to
 * OpenBoard. OpenBoard copies one source list into RecordVoting.Items and calls UpdateUI_GetList.
 * UpdateUI_GetList sizes the looping scroll rect, hides the loading marker and broadcasts
 * UpdateItem so the matching cell redraws. Both methods do nothing until RecordVoting.IsGetDone is
 * true, and ViewKind remembers which board is showing.
 */
using UnityEngine;
/*─────┤介面> 投票紀錄流程 <├─────*/
public class RecordVotingUI : UIController
{
    public RecordVotingView view;
    private PlayerData player;
    private RecordVoting _RecordVoting;
    /// <summary>
    /// 99 matches neither board, so the first OpenBoard(0) or OpenBoard(1) always passes the
    /// same-board check.
    /// </summary>
    private int ViewKind = 99;
    const ushort STRING_411 = 411;
    const ushort STRING_412 = 412;
    const ushort STRING_413 = 413;
    const ushort STRING_414 = 414;
    const ushort STRING_418 = 418;
    const ushort STRING_419 = 419;
    protected override void Create()
    {
        player = PlayerControl.CurrentControl.PlayerData;
        _RecordVoting = CommonObject<RecordVoting>.Object;
        view = PrefabObject.GetComponent<RecordVotingView>();
        view.ic_UI_Label.text = R_String.Get(STRING_411);
        view.ic_Text_Title.text = R_String.Get(STRING_413);
        ushort VotingCount = player.StaticSignCount.GetCount((byte)EPlayerCountKind.Voting);
        _RecordVoting.LoadVotingInfo();
        PlayerControl.CurrentControl.Send_GetVotingRecentList();
        view.ic_Ticket_Count.text = VotingCount.ToString();
        view.ic_Ticket_Title.text = R_String.Get(STRING_412);
        // With no votes the toggles are not wired, and the empty button hands off to
        // RecordVoting.EmptyUI instead.
        if (VotingCount == 0)
        {
            view.ic_EmptyTitle.text = R_String.Get(STRING_418);
            view.ic_EmptyText.text = R_String.Get(STRING_419);
            view.ic_Loading.gameObject.SetActive(false);
            // RemoveAllListeners leaves EmptyUI as the button's only listener.
            view.ic_EmptyButton.onClick.RemoveAllListeners();
            view.ic_EmptyButton.onClick.AddListener(_RecordVoting.EmptyUI);
        }
        else
        {
            view.ic_EmptyTitle.text = string.Empty;
            view.ic_EmptyButton.gameObject.SetActive(false);
            view.ic_Loading.gameObject.SetActive(true);
            view.m_Button[0].toggle.onValueChanged.AddListener
            (
                (bool isOn) =>
                {
                    if (isOn)
                    {
                        OpenBoard(0);
                        AudioClipManager.Instance.PlaySound(eSoundItem.Button_Normal);
                    }
                }
            );
            view.m_Button[1].toggle.onValueChanged.AddListener
            (
                (bool isOn) =>
                {
                    if (isOn)
                    {
                        OpenBoard(1);
                        AudioClipManager.Instance.PlaySound(eSoundItem.Button_Normal);
                    }
                }
            );
        }
        view.ic_GoBack.onClick.AddListener(GoBack);
        // The template row and its parent start hidden, and the list starts with zero cells until
        // a board is opened.
        view.ic_ScrollItem.SetActive(false);
        view.ic_ScrollItem.transform.parent.gameObject.SetActive(false);
        view.ic_ScrollRect.totalCount = 0;
        view.ic_ScrollRect.enabled = true;
        view.ic_ScrollRect.content.gameObject.SetActive(true);
    }
    public void OpenBoard(byte Kind)
    {
        bool isDone = _RecordVoting.IsGetDone;
        if (isDone == false) return;
        bool isSame = ViewKind == Kind;
        if (isSame) return;
        // ViewKind is set before the list check, so an empty board still counts as shown and
        // selecting it again is ignored.
        ViewKind = Kind;
        var Packet = CommonObject<Packet_Character>.Object.GetRecordVotings;
        switch (Kind)
        {
            case 0:
                view.ic_Text_Title.text = R_String.Get(STRING_413);
                bool hasOften = Packet.OftenList.Length > 0;
                if (hasOften)
                {
                    _RecordVoting.Items.Clear();
                    // ListCount equals the copied length here, so UpdateUI_GetList never adds its
                    // extra cell on this path.
                    _RecordVoting.ListCount = Packet.OftenList.Length;
                    _RecordVoting.Items.AddRange(Packet.OftenList);
                    UpdateUI_GetList();
                }
                break;
            case 1:
                view.ic_Text_Title.text = R_String.Get(STRING_414);
                // This board's visibility follows MixList's length.
                bool hasRecent = _RecordVoting.MixList.Count > 0;
                if (hasRecent)
                {
                    _RecordVoting.Items.Clear();
                    _RecordVoting.ListCount = _RecordVoting.MixList.Count;
                    _RecordVoting.Items.AddRange(_RecordVoting.MixList);
                    UpdateUI_GetList();
                }
                break;
        }
    }
    public void UpdateUI_GetList()
    {
        bool isDone = _RecordVoting.IsGetDone;
        if (isDone == false) return;
        // isFull is true when Items is empty, which yields zero cells.
        bool isFull = _RecordVoting.Items.Count <= 0;
        if (isFull)
        {
            view.ic_ScrollRect.totalCount = 0;
        }
        else
        {
            // One extra cell is added when the count is a whole multiple of 100 and still below
            // ListCount: 200 items with a ListCount of 250 gives 201 cells, while 250 items gives
            // 250.
            bool hasNext = (_RecordVoting.Items.Count % 100 == 0) && (_RecordVoting.Items.Count < _RecordVoting.ListCount);
            if (hasNext)
            {
                view.ic_ScrollRect.totalCount = _RecordVoting.Items.Count + 1;
            }
            else
            {
                view.ic_ScrollRect.totalCount = _RecordVoting.Items.Count;
            }
        }
        view.ic_ScrollRect.RefillCells();
        view.ic_Loading.gameObject.SetActive(false);
        // SeekPos is sent to every cell's UpdateItem; only the cell whose index equals it redraws,
        // and cells without that method are skipped.
        view.ic_ScrollRect.content.gameObject.BroadcastMessage("UpdateItem", _RecordVoting.SeekPos, SendMessageOptions.DontRequireReceiver);
    }
    private void GoBack()
    {
        _RecordVoting.CloseUI();
    }
    protected override void OnBackPressed()
    {
        GoBack();
    }
}
