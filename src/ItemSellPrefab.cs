/*
 * Sell-or-delete dialog for one bag slot. Show wires the buttons once, guarded by _IsCreated, then
 * sets the quantity to the slot's full count and shows the item and its total price. The +/-
 * handlers and the clamp on typed input keep the quantity between 1 and the slot's Count. The
 * shown price is SellGetGold times the quantity. Confirming hides the dialog and opens a
 * confirmation; accepting that stores the total gold on ItemControl and sends the request.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

public class ItemSellPrefab : MonoBehaviour
{
    [Header("對話框")]
    public Text ic_Title;
    public Button ic_Cancel;
    public Text ic_Cancel_Label;
    public Button ic_Sell;
    public Text ic_Sell_Label;

    [Header("道具的顯示區")]
    public Text ic_ID;
    public Text ic_Name;
    public Image ic_Icon;

    [Header("道具的數量輸入區")]
    public Button ic_Dec;
    public PointerPressEventTrigger ic_Dec_PressEvent;
    public Button ic_Add;
    public PointerPressEventTrigger ic_Add_PressEvent;
    public InputField ic_Input;
    public Image ic_MoneyIcon;
    public Text ic_MoneyValue;

    const ushort Str_580 = 580;
    const ushort Str_581 = 581;
    const ushort Str_582 = 582;
    const ushort Str_569 = 569;
    const ushort Msg_284 = 284;
    const ushort Msg_285 = 285;

    //---------------------------
    
    bool _IsCreated;
    ItemField _field;
    R_Item _data;
    int _inputNum;

    public void Show(ItemField field, R_Item data)
    {
        // Listeners are added only on the first Show; adding them on every Show would run each
        // handler several times per click.
        if (!_IsCreated)
        {
            _IsCreated = true;
            ic_Title.text = R_String.Get(Str_580);
            ic_Cancel_Label.text = R_String.Get(Str_581);

            ic_Cancel.onClick.AddListener(() =>
            {
                OnDialogCompleted(false);
            });
            ic_Sell.onClick.AddListener(() =>
            {
                OnDialogCompleted(true);
            });

            ic_Dec_PressEvent.onPress.AddListener(OnDecreaseValue);
            ic_Add_PressEvent.onPress.AddListener(OnIncreaseValue);
            ic_Input.onEndEdit.AddListener(OnInputEnd);
        }
        
        _field = field;
        _data = data;
        // The quantity starts at the whole stack, so a slot of 7 starts at 7.
        _inputNum = _field.Count;

        gameObject.SetActive(true);

        // CanSell picks this button label, and it also picks the confirmation message in
        // OnDialogCompleted.
        ic_Sell_Label.text = data.CanSell ? R_String.Get(Str_582) : R_String.Get(Str_569);
        ic_ID.text = string.Format("NO.{0}", _data.ID);
        ic_Name.text = _data.Name;
        ic_Icon.LoadSprite(_data.SpriteName);
        ic_Input.text = _inputNum.ToString();
        ic_MoneyValue.text = (_data.SellGetGold * _inputNum).ToString();
    }

    public void OnDecreaseValue()
    {
        // Stops at 1, so the quantity never reaches zero.
        if (_inputNum > 1)
        {
            _inputNum--;
            ic_Input.text = _inputNum.ToString();
            ic_MoneyValue.text = (_data.SellGetGold * _inputNum).ToString();
        }
    }

    public void OnIncreaseValue()
    {
        // Stops at the slot's Count.
        if (_inputNum < _field.Count)
        {
            _inputNum++;
            ic_Input.text = _inputNum.ToString();
            ic_MoneyValue.text = (_data.SellGetGold * _inputNum).ToString();
        }
    }

    void OnInputEnd(string text)
    {
        int num;
        // Text that can't be parsed, such as empty text or letters, keeps the previous quantity.
        if (!int.TryParse(text, out num))
            num = _inputNum;

        // Typing 20 for a stack of 7 gives 7, and typing 0 gives 1.
        _inputNum = Mathf.Clamp(num, 1, _field.Count);
        ic_Input.text = _inputNum.ToString();
        ic_MoneyValue.text = ((uint)(_data.SellGetGold * _inputNum)).ToString();
    }

    void OnBackPressed()
    {
        gameObject.SetActive(false);
    }

    void OnDialogCompleted(bool isSellOrDelete)
    {
        gameObject.SetActive(false);
        
        if (isSellOrDelete)
        {
            ushort msg = _data.CanSell ? Msg_284 : Msg_285;
            // The chosen message is filled with the quantity and the item name.
            MessageDialog.ShowContent(msg, new object[] { _inputNum, _data.Name },
                null, () =>
                {
                    ItemControl control = CommonObject<ItemControl>.Object;
                    control.SellGetGold = (uint)(_data.SellGetGold * _inputNum);
                    control.Send_SellOrDelete(_field.Pos, _data.ID, (byte)_inputNum);
                });
        }
    }

    void OnSell()
    {
        gameObject.SetActive(false);
    }
}
