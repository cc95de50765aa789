/*
 * Drives the picture picker list. PicturePickUI asks PicturePick for the first batch when it is
 * created, and UpdateList then sets how many rows the looping scroll shows and tells each row cell
 * to redraw. PicturePickItem entries are shared with PicturePickViewItem, which caches each
 * Texture2D on its entry and uses isActive to mark entries on screen.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 拍攝照片
/// </summary>
public class PicturePickItem
{
    public string FilePath;
    public byte[] FileBytes;
    public Texture2D Picture;
    public bool isActive;
}

public class PicturePickUI : UIController
{
    private PicturePick _picturePick;
    private PicturePickView _view;

    protected override void Create()
    {
        // 初始化
        _picturePick = CommonObject<PicturePick>.Object;
        _view = PrefabObject.GetComponent<PicturePickView>();
        // 關閉視窗
        _view.ic_Return.onClick.AddListener(() => _picturePick.CloseUI());
        // 列表Item
        _view.ic_ScrollItem.SetActive(false);
        _view.ic_ScrollItem.transform.parent.gameObject.SetActive(false);
        _view.ic_ScrollRect.enabled = true;
        _view.ic_ScrollRect.content.gameObject.SetActive(true);
        _view.ic_EmptyText.gameObject.SetActive(false);

        // The list is filled in later; UpdateList waits until IsDoneGetList is set.
        _picturePick.Send_GetList();
    }

    /// <summary>
    /// 更新列表
    /// </summary>
    public void UpdateList()
    {
        if (!_picturePick.IsDoneGetList)
            return;

        var _items = _picturePick.Items;
        const byte _fieldNum = PicturePickViewItem.FIELD_NUM;
        // Ceiling of items over FIELD_NUM: 10 items give 2 + 1 = 3 rows.
        var itemsCnt = _items.Count / _fieldNum + (_items.Count % _fieldNum == 0 ? 0 : 1);
        var isEmpty = 0 >= itemsCnt;

        // 沒有找到圖片
        if (isEmpty)
        {
            _view.ic_EmptyText.text = "無資料";
            _view.ic_ScrollRect.totalCount = 0;
        }
        // 還有圖片可載入
        else if (!_picturePick.IsDoneGetAll)
        {
            // One extra row is shown while more pictures remain; when a cell renders that row it
            // asks PicturePick for the next batch.
            _view.ic_ScrollRect.totalCount = itemsCnt + 1;
        }
        // 所有圖片已載入
        else
        {
            _view.ic_ScrollRect.totalCount = itemsCnt;
        }

        _view.ic_EmptyText.gameObject.SetActive(isEmpty);
        // Each cell turns SeekPos into a row index and only the cell holding that row redraws;
        // cells without the method are ignored.
        _view.ic_ScrollRect.content.BroadcastMessage("BroadcastUpdateItem", _picturePick.SeekPos, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// 實體按鍵 (返回)
    /// </summary>
    protected override void OnBackPressed()
    {
        if (_view && _view.ic_Return)
            _view.ic_Return.onClick.Invoke();
        else
            base.OnBackPressed();
    }
}
