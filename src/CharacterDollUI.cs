/*
 * Drives the doll-collection screen and the item bag screen from one prefab, which carries both a
 * CharacterDollUIPrefab and an ItemPrefab component. Create wires every button, toggle and slot
 * callback and then calls UpdateUI once. UpdateUI refreshes the parcel button, the doll page and
 * the item page. The other Update and ReUpdate methods are public so they can be called again when
 * the doll or bag data change. Both scroll lists lay cells out four to a row, and both read their
 * row count from the shared CharacterDoll and ItemControl objects.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;

public class CharacterDollUI : UIController
{
    const ushort Msg_282 = 282;

    CharacterDoll _characterDoll;

    CharacterDollUIPrefab _dollUI;
    ItemControl _controlItem;
    ItemParcelControl _controlParcel;

    ItemPrefab _itemUI;
    ItemSellPrefab _sellUI;


    GameObject _doll_effect;

    protected override void Create()
    {
        _characterDoll = CommonObject<CharacterDoll>.Object;

        _dollUI = PrefabObject.GetComponent<CharacterDollUIPrefab>();
        // Content holds the two pages side by side, and each page is as wide as
        // ic_AdjustSize.localPosition.x. Moving the anchored x to 0 shows the shape page, and
        // moving it to minus that width shows the other page. With a width of 600, for example,
        // the second page sits at x = -600.
        _dollUI.OnToggleDimensionsChange = delegate
        {
            RectTransform rectContent = _dollUI.ic_PageContent_Doll.transform.parent.GetComponent<RectTransform>();

            if (_dollUI.ic_Page_Shape.isOn)
            {
                Vector2 v = rectContent.anchoredPosition;
                v.x = 0;
                rectContent.anchoredPosition = v;
            }
            else
            {
                Vector2 v = rectContent.anchoredPosition;
                v.x = -_dollUI.ic_AdjustSize.localPosition.x;
                rectContent.anchoredPosition = v;
            }
        };

        _controlItem = CommonObject<ItemControl>.Object;
        _controlParcel = CommonObject<ItemParcelControl>.Object;

        _itemUI = PrefabObject.GetComponent<ItemPrefab>();
        _sellUI = _itemUI.ic_SellUI;

        InitParcelButton();

        // The start page is set before any listeners are attached, so this setup does not run
        // TogglePageSwitch.
        _dollUI.ic_Page.SetAllTogglesOff();
        _dollUI.ic_Page_Shape.isOn = true;
        _dollUI.ic_Page_Shape.Select();
        _dollUI.ic_Page_Shape.onValueChanged.AddListener(delegate (bool isOn)
        {
            TogglePageSwitch(_dollUI.ic_Page_Shape, isOn);
        });

        _dollUI.ic_Page_Daogi.onValueChanged.AddListener(delegate (bool isOn)
        {
            TogglePageSwitch(_dollUI.ic_Page_Daogi, isOn);
        });

        // The cell template and its parent are hidden, and only the looping scroll rect that
        // builds cells from it is shown.
        _dollUI.ic_ScrollItem.SetActive(false);
        _dollUI.ic_ScrollItem.transform.parent.gameObject.SetActive(false);
        _dollUI.ic_ScrollRect.enabled = true;
        _dollUI.ic_ScrollRect.gameObject.SetActive(true);

        _dollUI.ic_GoBack.onClick.AddListener(delegate
        {
            _characterDoll.CloseUI();
        });

        _dollUI.ic_SetSelect.onClick.AddListener(delegate
        {
            _characterDoll.Send_SelectDoll();
        });

        // The old effect instance is destroyed before a new one is made, so the slot holds at most
        // one. A slot with no prefab just leaves it empty.
        _dollUI.ic_EffectSolt.OnCompleted = delegate (PrefabSlot slot)
        {
            if (_doll_effect)
                Object.DestroyImmediate(_doll_effect);

            if (slot.Prefab)
                _doll_effect = Object.Instantiate(slot.Prefab, slot.transform, false);
        };


        _itemUI.ic_Sell.onClick.AddListener(delegate
        {
            // The sell panel is given both the selected bag field and its row data.
            var itemField = _controlItem.SelectField;
            R_Item itemData = _controlItem.SelectField.GetData();
            _sellUI.Show(itemField, itemData);
        });

        _itemUI.ic_Send.onClick.AddListener(delegate
        {
            CommonObject<FansList>.Object.OpenUI(FansList.ContentPage.Track, PlayerControl.CurrentControl.PlayerData.CardID);
        });

        _itemUI.ic_ScrollItem.SetActive(false);
        _itemUI.ic_ScrollItem.transform.parent.gameObject.SetActive(false);
        _itemUI.ic_ScrollRect.enabled = true;
        _itemUI.ic_ScrollRect.gameObject.SetActive(true);

        _sellUI.gameObject.SetActive(false);

        UpdateUI();
    }
    protected override void OnBackPressed()
    {
        // While the sell panel is open, back goes to the panel. Otherwise back acts like the
        // go-back button. If the prefab parts are gone, the base handling runs.
        if( _dollUI && _dollUI.ic_GoBack )
        {
            if (_sellUI.gameObject.activeSelf)
                _sellUI.SendMessage("OnBackPressed", SendMessageOptions.DontRequireReceiver);
            else
                _dollUI.ic_GoBack.onClick.Invoke();
        }
        else
            base.OnBackPressed();
    }
    // 公仔、道具切換
    void TogglePageSwitch(Toggle toggle, bool isOn)
    {
        // Toggle groups also send the "off" event to the page being left, so only the page being
        // turned on realigns the content.
        if (!isOn)
            return;
        _dollUI.OnToggleDimensionsChange();
    }

    void UpdateUI()
    {
        UpdateParcel();
        UpdateDolls();
        UpdateItems();
    }

    public void UpdateParcel()
    {
        SetParcelButtonTween(_controlParcel.HasCount());
    }
    //! 札娃娃
    public void UpdateDolls()
    {
        // The selected doll's details are shown first, and then the list and the collection prompt
        // follow.
        UpdateUI_SelectDoll();

        int count = _characterDoll.Items.Count;
        // This is a ceiling division into rows of four: 9 dolls give (9+3)/4 = 3 rows, and 0 dolls
        // give 0 rows.
        _dollUI.ic_ScrollRect.totalCount = (count + 3) / 4;            // (背包内容物數量 + 對齊數量 - 1) / 對齊數量

        var dollsAchieve = TableData.GetList<R_DollAchieve>();
        R_DollAchieve rachieve = null;
        // The loop stops at the first reward tier whose AccumulateNum is still above the doll
        // count. With tiers 5, 10 and 20 and a count of 7, it stops at 10. If no tier is above the
        // count, rachieve is left on the last tier.
        for( int i = 0; i < dollsAchieve.Count ; ++i)
        {
            rachieve = dollsAchieve[i];
            if (count < rachieve.AccumulateNum)
                break;
        }

        // Once every tier is reached, the last tier is shown with 0 remaining. Otherwise the
        // remainder is shown, so a count of 7 against tier 10 shows 3.
        if (rachieve == null || count >= rachieve.AccumulateNum)
            _dollUI.setPromptPrize(0, rachieve);
        else
        {
            int remainNum = rachieve.AccumulateNum - count;
            _dollUI.setPromptPrize(remainNum, rachieve);
        }
    }

    public void ReUpdateDolls()
    {
        UpdateDolls();

        // While the cells re-bind to their indexes, switch-off is allowed so a cell can clear its
        // toggle without the group forcing one back on. It is turned off again afterwards.
        var toggleGroup = _dollUI.ic_ScrollRect.GetComponent<ToggleGroup>();
        DollListItemView[] itemCellArray = _dollUI.ic_ScrollRect.content.GetComponentsInChildren<DollListItemView>(true);
        toggleGroup.allowSwitchOff = true;
        for ( int i = 0 ; i < itemCellArray.Length ; ++i)
        {
            itemCellArray[i].ScrollCellIndex(itemCellArray[i].Idx);
        }
        toggleGroup.allowSwitchOff = false;
    }

    // 物品
    void UpdateItems()
    {
        UpdateItems_SelectItem();
        UpdateItems_Count();

        int count = _controlItem.Items.Count;
        _itemUI.ic_ScrollRect.totalCount = (count + 3) / 4;            // (背包内容物數量 + 對齊數量 - 1) / 對齊數量
    }

    public void ReUpdateItems()
    {
        UpdateItems();
        
        // 更新選取
        var toggleGroup = _itemUI.ic_ScrollRect.GetComponent<ToggleGroup>();
        // This does the same re-bind as ReUpdateDolls, with the group allowing switch-off only
        // during the loop.
        ItemPrefabCell[] itemCellArray = _itemUI.ic_ScrollRect.content.GetComponentsInChildren<ItemPrefabCell>(true);
        toggleGroup.allowSwitchOff = true;
        for ( int i = 0 ; i < itemCellArray.Length ; ++i)
        {
            itemCellArray[i].ScrollCellIndex(itemCellArray[i].Idx);
        }
        toggleGroup.allowSwitchOff = false;
    }

    public void InitParcelButton()
    {
        _itemUI.ic_ParcelButton.Init();
    }
    public void SetParcelButtonTween(bool active)
    {
        _itemUI.ic_ParcelButton.SetTween(active);
    }

    public void UpdateUI_SelectDoll()
    {
        // The select button is disabled when the selected doll is the one in use.
        R_Doll data = TableData.GetData<R_Doll>(_characterDoll.SelectID);
        _dollUI.setData(data);
        _dollUI.setSelectButton(_characterDoll.UsedID == data.ID);
    }
    public void UpdateUI_UsedDoll ()
    {
        // Only the button state is refreshed here, without reloading the doll's details. Every
        // cell gets an "UpdateUsed" message so it can redraw its own mark, and cells without a
        // receiver are skipped.
        R_Doll data = TableData.GetData<R_Doll>(_characterDoll.SelectID);
        _dollUI.setSelectButton(_characterDoll.UsedID == data.ID);
        _dollUI.ic_ScrollRect.content.BroadcastMessage("UpdateUsed", SendMessageOptions.DontRequireReceiver);
    }

    public void UpdateUI_NewDoll()
    {
        _dollUI.ic_ScrollRect.content.BroadcastMessage("UpdateUsed", SendMessageOptions.DontRequireReceiver);
    }

    public void UpdateItems_SelectItem()
    {
        ItemField field = _controlItem.SelectField;
        // Details and button state come from the table row for the bag's selected field ID.
        R_Item data = TableData.GetData<R_Item>(field.ID);
        _itemUI.setData(data);
        _itemUI.setSelectButton(data);
    }
    public void UpdateItems_Count()
    {
        PlayerData players = PlayerControl.CurrentControl.PlayerData;
        var bag = players.ItemBag;
        // The current and maximum counts come from the current player's item bag.
        _itemUI.setCount(bag.Count(), bag.MaxCount());
    }

}
