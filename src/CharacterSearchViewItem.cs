/*
 * Fills one cell of a looping scroll list for either the search page or the friend page, chosen by
 * Page. ScrollCellIndex binds the cell to a row index and looks up the matching list on
 * CharacterSearch the first time. ShowPersonalData opens the character view for that row: by card
 * ID on the search page, and by Facebook user ID on the friend page.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CharacterSearchViewItem : MonoBehaviour
{
    public SEARCH_PAGE Page;
    public Image ic_BackGround;
    public Button ic_Button;
    public Image ic_HeadField;
    public RawImage ic_Head;
    public Text ic_AliasName;
    public Text ic_BabyID;

    private CharacterSearch _characterSearch;
    private List<CharacterSearchItem> _items;
    private CharacterSearchItem _item;

    /// <summary>
    /// Cells are reused for different rows. The list reference and click listener are therefore set
    /// only once, and each call changes just the row fields.
    /// </summary>
    private void ScrollCellIndex(int idx)
    {
        name = "Cell " + idx;
        // Only even rows show the background, so rows 0, 2 and 4 have it and rows 1, 3 and 5 do
        // not, giving alternating stripes.
        ic_BackGround.gameObject.SetActive(idx % 2 == 0);

        if (Page == SEARCH_PAGE.Search)
        {
            if (_items == null)
            {
                _characterSearch = CommonObject<CharacterSearch>.Object;
                _items = _characterSearch.Items;
                ic_Button.onClick.AddListener(ShowPersonalData);
            }
            _item = _items[idx];
            ic_HeadField.enabled = false;
            ic_Head.LoadPersonalImage(_item.CardID, _item.FacebookUserID);
            ic_AliasName.text = _item.AliasName;
            // For song searches the second text shows the song name, and otherwise it shows the
            // card ID.
            if (_characterSearch.SearchType == CharacterSearchType.SongName)
            {
                ic_BabyID.text = _item.SongName;
            }
            else
            {
                ic_BabyID.text = _item.CardID.ToString();
            }
        }
        else if (Page == SEARCH_PAGE.Friend)
        {
            if (_items == null)
            {
                _characterSearch = CommonObject<CharacterSearch>.Object;
                _items = _characterSearch.Friends;
                ic_Button.onClick.AddListener(ShowPersonalData);
            }
            // Friend rows load the head picture by Facebook user ID only, since those rows carry
            // no card ID.
            _item = _items[idx];
            ic_HeadField.enabled = false;
            ic_Head.LoadFBSprite(_item.FacebookUserID);
            ic_AliasName.text = _item.AliasName;
        }
    }
    private void ShowPersonalData()
    {
        if (Page == SEARCH_PAGE.Search)
        {
            CommonObject<Character>.Object.OpenUI(_item.CardID);
        }
        else if (Page == SEARCH_PAGE.Friend)
        {
            CommonObject<Character>.Object.OpenUI(_item.FacebookUserID);
        }
    }
}
