/*
 * Parcel screen controller built on UIController. Create runs once: it binds the back button to
 * CloseUI, and binds get-all to a confirmation dialog that calls Send_GetAllItems only when items
 * are shown. It then sizes the looping list. UpdateCells is called by ItemParcelControl after data
 * changes; it resizes the list and rebinds every existing cell to its current index.
 */
using UnityEngine;
public class ItemParcelUI : UIController
{
    ItemParcelControl _parcelControl;
    ItemParcelPrefab _parcelUI;

    /// <summary>
    /// 硬體的返回鍵。
    /// </summary>
    protected override void OnBackPressed()
    {
        // The hardware back key reuses the on-screen back button, so both close the screen the
        // same way; without that button, the base behaviour runs.
        if (_parcelUI && _parcelUI.ic_GoBack)
            _parcelUI.ic_GoBack.onClick.Invoke();
        else
            base.OnBackPressed();
    }

    /// <summary>
    /// 當第一次讀取場景的時候。
    /// </summary>
    protected override void Create()
    {
        _parcelControl = CommonObject<ItemParcelControl>.Object;
        _parcelUI = PrefabObject.GetComponent<ItemParcelPrefab>();

        _parcelUI.ic_GoBack.onClick.AddListener( () => 
        {
            _parcelControl.CloseUI();
        });

        _parcelUI.ic_GetAll.onClick.AddListener(() => 
        {
            if(_parcelControl.ShowItems.Count > 0)
            {
                MessageDialog.Show(289, null, () =>
                 {
                     _parcelControl.Send_GetAllItems();
                 });
            }
        });

		//init loop scroll view
		_parcelUI.ic_ScrollItem.gameObject.SetActive(false);
		// Hides the template cell and its parent, so only cells that the scroll list creates are
		// shown.
		_parcelUI.ic_ScrollItem.transform.parent.gameObject.SetActive(false);
		InitUI();
    }

    public void InitUI()
    {
        _parcelUI.ic_ScrollRect.totalCount = _parcelControl.ShowItems.Count;
        _parcelUI.ic_ScrollRect.enabled = true;
        UpdateEmptyText();
    }

    public void UpdateCells()
    {
        _parcelUI.ic_ScrollRect.totalCount = _parcelControl.ShowItems.Count;
        // Passing true includes inactive cells, which were hidden for being past the end and may
        // need to reappear when rebound.
        ItemParcelPrefabCell[] cells = _parcelUI.ic_ScrollRect.content.GetComponentsInChildren<ItemParcelPrefabCell>(true);
        for (int i = 0; i < cells.Length; i++)
        {
            cells[i].ScrollCellIndex(cells[i].Idx);
        }
        UpdateEmptyText();
    }

    void UpdateEmptyText()
    {
        _parcelUI.ic_Empty.gameObject.SetActive(_parcelControl.ShowItems.Count == 0);
    }
}
