/*
 * Lets the player pick an item to send to a target: Create takes the shared ItemSendControl and
 * the ItemSendPrefab view, wires Cancel and Send to the control, hides the row template and fills
 * the screen through InitUI. The control holds the state (Items, SelectField, TargetAliasName),
 * and this UI only reads it, so the public UpdateSelect must be called again whenever the
 * selection changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemSendUI : UIController
{
    private const ushort Str_577 = 577;
    private ItemSendControl _sendControl;
    private ItemSendPrefab _sendUI;

    protected override void Create()
    {
        // 初始化
        _sendControl = CommonObject<ItemSendControl>.Object;
        _sendUI = PrefabObject.GetComponent<ItemSendPrefab>();
        // 関数綁定
        _sendUI.ic_Cancel.onClick.AddListener(() => _sendControl.CloseUI());
        // Send does nothing while nothing is selected; otherwise the selection is sent before the
        // window closes.
        _sendUI.ic_Send.onClick.AddListener(() =>
        {
            var _item = _sendControl.SelectField;

            if (null != _item)
            {
                _sendControl.Send_Select();
                _sendControl.CloseUI();
            }
        });
        // The template row and its parent are hidden, so only the rows the scroll rect creates are
        // seen.
        _sendUI.ic_ScrollItem.SetActive(false);
        _sendUI.ic_ScrollItem.transform.parent.gameObject.SetActive(false);
        _sendUI.ic_ScrollRect.enabled = true;
        InitUI();
    }

    /// <summary>
    /// 實體按鍵 (返回)
    /// </summary>
    protected override void OnBackPressed()
    {
        // Back goes through the Cancel button so it closes the same way as a tap, and falls back
        // to the base handler only when the view or button is missing.
        if (_sendUI && _sendUI.ic_Cancel)
            _sendUI.ic_Cancel.onClick.Invoke();
        else
            base.OnBackPressed();
    }

    private void InitUI()
    {
        _sendUI.ic_TargetName.text = string.Format(R_String.Get(Str_577), _sendControl.TargetAliasName);
        UpdateSelect();
        UpdateItems();
    }
    private void UpdateItems()
    {
        var itemsCnt = _sendControl.Items.Count;
        // Rows hold four items, so this is a ceiling division: 9 items give (9 + 3) / 4 = 3 rows,
        // and 0 items give 0 rows.
        _sendUI.ic_ScrollRect.totalCount = (itemsCnt + 3) / 4;
    }

    public void UpdateSelect()
    {
        var _item = _sendControl.SelectField;
        // With no selection the label still uses string 579, but with an empty name.
        if (null == _item)
            _sendUI.ic_ItemName.text = string.Format(R_String.Get(579), string.Empty);
        else
        {
            var reward = TableData.GetData<R_Item>(_item.ID);
            _sendUI.ic_ItemName.text = string.Format(R_String.Get(579), reward.Name);
        }
    }
}
