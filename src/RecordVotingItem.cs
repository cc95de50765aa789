/*
 * Draws one row of the vote-record scroll list from the shared RecordVoting.Items list: rank,
 * alias, head image, a ticket label and a slider whose width shrinks with rank. Awake records the
 * slider's base width before any row resizes it. ScrollCellIndex fills the row for a given index,
 * and UpdateItem redraws only the cell whose stored index matches. _items holds the same list
 * object that RecordVotingUI clears and refills, so a cell sees new board contents without being
 * bound again.
 */
using UnityEngine;
using UnityEngine.UI;

/*─────┤Prefabs> 滾輪清單單筆資料 <├─────*/
public class RecordVotingItem : MonoBehaviour
{
    const ushort STRING_415 = 415;
    const ushort STRING_416 = 416;
    const ushort STRING_417 = 417;
    public GameObject ic_Background;
    public Text ic_Rank;
    public Image ic_Head_Field;
    public RawImage ic_Head;
    public Button ic_Head_Button;
    public Text ic_Name;
    public Text ic_Ticket;
    public Text ic_Ticket2;
    public Slider ic_Slider;
    private RecordVoting _RecordVotingList;
    private int _idx;
    private int _Rank;
    private System.Collections.Generic.List<VotingItem> _items;
    private VotingItem _item;
    public float newSacle;
    private void Awake()
    {
        // A zero inspector value means the slider's laid-out width becomes the base for all later
        // rank scaling.
        if (newSacle == 0)
        {
            RectTransform Rect = ic_Slider.transform.GetComponent<RectTransform>();
            newSacle = Rect.sizeDelta.x;
        }
    }
    private void ScrollCellIndex(int idx)
    {
        name = "Cell " + idx;
        _idx = idx;
        _Rank = _idx + 1;
        // The list reference and the click listener are set up only on a cell's first fill, so
        // reused cells do not stack listeners.
        if (_items == null)
        {
            _RecordVotingList = CommonObject<RecordVoting>.Object;
            _items = _RecordVotingList.Items;
            ic_Head_Button.onClick.AddListener(ButtonViewPersonalData);
        }
        bool isFull = idx < _items.Count;
        ic_Head_Field.gameObject.SetActive(isFull);
        _item = _items[idx];
        ic_Head_Field.enabled = false;
        ic_Head.LoadPersonalImage(_item.CardID, _item.FacebookUserID);
        ic_Rank.text = _Rank.ToString();
        ic_Name.text = _item.AliasName;
        RectTransform Rect = ic_Slider.transform.GetComponent<RectTransform>();
        // Width by rank from the base: with a base of 500, index 0 gets 500, index 1 gets 460,
        // index 2 gets 420 and every later row gets 350.
        switch (idx)
        {
            case 0:
                Rect.sizeDelta = new Vector2(newSacle, Rect.sizeDelta.y);
                break;
            case 1:
                Rect.sizeDelta = new Vector2(newSacle * 0.92f, Rect.sizeDelta.y);
                break;
            case 2:
                Rect.sizeDelta = new Vector2(newSacle * 0.84f, Rect.sizeDelta.y);
                break;
            default:
                Rect.sizeDelta = new Vector2(newSacle * 0.70f, Rect.sizeDelta.y);
                break;
        }
        // Counts at or above 4000000415 override the rank width and get the full base width.
        bool isBug = _item.TicketNum >= 4000000415;
        if (isBug)
        {
            Rect.sizeDelta = new Vector2(newSacle, Rect.sizeDelta.y);
        }
        bool isEmpty = _item.TicketNum == 0;
        // A zero count clears both ticket texts, so a reused cell does not keep what the
        // previous row showed.
        if (isEmpty)
        {
            ic_Ticket.text = string.Empty;
            ic_Ticket2.text = string.Empty;
        }
        if (!isEmpty)
        {
            ic_Ticket.text = _item.TicketNum.ToString();
            ic_Ticket2.text = "票";
            // The four codes 4000000415 to 4000000418 replace the number with a localized string
            // and clear the unit label; 4000000418 reuses string 417.
            switch (_item.TicketNum)
            {
                case 4000000415:
                    ic_Ticket.text = R_String.Get(STRING_415);
                    ic_Ticket2.text = string.Empty;
                    break;
                case 4000000416:
                    ic_Ticket.text = R_String.Get(STRING_416);
                    ic_Ticket2.text = string.Empty;
                    break;
                case 4000000417:
                    ic_Ticket.text = R_String.Get(STRING_417);
                    ic_Ticket2.text = string.Empty;
                    break;
                case 4000000418:
                    ic_Ticket.text = R_String.Get(STRING_417);
                    ic_Ticket2.text = string.Empty;
                    break;
            }
        }
    }
    private void ButtonViewPersonalData()
    {
        CommonObject<Character>.Object.OpenUI(_item.CardID);
    }
    void UpdateItem(int idx)
    {
        // Only the cell currently holding idx redraws; all other cells ignore the broadcast.
        if (idx == _idx) ScrollCellIndex(idx);
    }
}
