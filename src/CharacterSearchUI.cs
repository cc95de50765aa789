/*
 * Drives the search screen built from a CharacterSearchUIPrefab, passing user actions to the
 * shared CharacterSearch and redrawing from its lists. Create wires the condition toggles, the
 * search and return buttons and the friend tab. It starts on the search tab with the alias
 * condition selected and both result areas hidden. A search click maps the selected condition to a
 * CharacterSearchType. When the reply comes, CharacterSearch calls UpdateSearchResult. The friend
 * list is built lazily, the first time the friend tab turns on while that list is empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterSearchUI : UIController
{
    private const ushort Str_354 = 354;
    private const ushort Str_355 = 355;
    private const ushort Str_364 = 364;

    CharacterSearch _characterSearch;

    private CharacterSearchUIPrefab _view;

    protected override void Create()
    {
        _characterSearch = CommonObject<CharacterSearch>.Object;
        _view = PrefabObject.GetComponent<CharacterSearchUIPrefab>();
        // Clears the tab group and turns the search tab on, so the screen opens on the search
        // page.
        _view.ic_Page.SetAllTogglesOff();
        _view.ic_Page_Search.isOn = true;
        _view.ic_Page_Search.Select();

        // These listeners are added before the alias toggle is turned on below. That change
        // therefore also runs ChangeInputPlaceholder and sets the first hint text.
        _view.ic_Condition_AliasName.onValueChanged.AddListener(ChangeInputPlaceholder);
        _view.ic_Condition_ID.onValueChanged.AddListener(ChangeInputPlaceholder);
        _view.ic_Condition_Song.onValueChanged.AddListener(ChangeInputPlaceholder);

        _view.ic_ToggleGroup.SetAllTogglesOff();
        _view.ic_Condition_AliasName.isOn = true;
        _view.ic_Condition_AliasName.Select();

        _view.ic_Return.onClick.AddListener(() => { _characterSearch.CloseUI(); });
        _view.ic_Search.onClick.AddListener(() =>
        {
            // ID is only an initial value. If no condition toggle is on, the click does nothing.
            CharacterSearchType searchType = CharacterSearchType.ID;
            if (_view.ic_Condition_AliasName.isOn)
            {
                searchType = CharacterSearchType.AliasName;
            }
            else if (_view.ic_Condition_ID.isOn)
            {
                searchType = CharacterSearchType.ID;
            }
            else if (_view.ic_Condition_Song.isOn)
            {
                searchType = CharacterSearchType.SongName;
            }
            else
            {
                return;
            }
            _characterSearch.SendCommand_Search(searchType, _view.ic_Input.text);
        });

        // The result count, empty text and cell area stay hidden until the first reply calls
        // UpdateSearchResult.
        _view.ic_ResultNum.transform.parent.gameObject.SetActive(false);
        _view.ic_EmptyText.gameObject.SetActive(false);
        _view.ic_ScrollItem.SetActive(false);
        _view.ic_ScrollItem.transform.parent.gameObject.SetActive(false);
        _view.ic_ScrollRect.enabled = true;
        _view.ic_ScrollRect.gameObject.SetActive(true);

        _view.ic_Friend_Item.SetActive(false);
        _view.ic_Friend_Item.transform.parent.gameObject.SetActive(false);
        _view.ic_Friend_ScrollRect.enabled = true;
        _view.ic_Friend_ScrollRect.gameObject.SetActive(true);

        _view.ic_Page_Friend.onValueChanged.AddListener((isOn) =>
        {
            // Friends are built only while the list is empty, so returning to the tab reuses the
            // list until OpenUI or CloseUI clears it.
            if (isOn && _characterSearch.Friends.Count == 0)
            {
                _characterSearch.InitializeFriends();
                UpdateFriendResult();
            }
        });
        _view.ic_Friend_Invite.onClick.AddListener(() => { FacebookClient.InviteFriends(); });
        _view.ic_Friend_EmptyText.gameObject.SetActive(false);
    }
    void ChangeInputPlaceholder(bool isOn)
    {
        // A condition change fires for both the toggle turning off and the one turning on. Only
        // the call for the one turning on acts: it clears the input and shows the hint for the
        // selected condition.
        if (!isOn) return;
        _view.ic_Input.text = string.Empty;
        if (_view.ic_Condition_AliasName.isOn)
        {
            _view.ic_Input.placeholder.GetComponent<Text>().text = R_String.Get(Str_354);
        }
        else if (_view.ic_Condition_ID.isOn)
        {
            _view.ic_Input.placeholder.GetComponent<Text>().text = R_String.Get(Str_355);
        }
        else if (_view.ic_Condition_Song.isOn)
        {
            _view.ic_Input.placeholder.GetComponent<Text>().text = R_String.Get(Str_364);
        }
    }
    public void UpdateSearchResult()
    {
        _view.ic_ResultNum.transform.parent.gameObject.SetActive(true);
        _view.ic_ResultNum.text = _characterSearch.Items.Count.ToString();
        // A count of 0 shows the empty text. RefillCells then rebuilds the visible cells for the
        // new total, which the cells read by index.
        _view.ic_EmptyText.gameObject.SetActive(_characterSearch.Items.Count <= 0);
        _view.ic_ScrollRect.totalCount = _characterSearch.Items.Count;
        _view.ic_ScrollRect.RefillCells();
    }
    public void UpdateFriendResult()
    {
        _view.ic_Friend_Num.transform.parent.gameObject.SetActive(true);
        _view.ic_Friend_Num.text = _characterSearch.Friends.Count.ToString();
        _view.ic_Friend_EmptyText.gameObject.SetActive(_characterSearch.Friends.Count <= 0);
        _view.ic_Friend_ScrollRect.totalCount = _characterSearch.Friends.Count;
        _view.ic_Friend_ScrollRect.RefillCells();
    }

    protected override void OnBackPressed()
    {
        // The back key acts like the return button, closing through CharacterSearch so its lists
        // are cleared as well.
        if (_view && _view.ic_Return)
        {
            _view.ic_Return.onClick.Invoke();
        }
        else
        {
            base.OnBackPressed();
        }
    }
}
