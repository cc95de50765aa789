/*
 * One row of the picture list, showing up to four pictures. ScrollCellIndex draws a row: the first
 * call binds the four buttons and image slots. A row past the loaded items asks for more pictures,
 * and a loaded row reads each image from its file or bytes into a texture cached on its
 * PicturePickItem. Textures 24 rows away from the drawn row are freed unless another cell marks
 * them active.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// 圖片資料
/// </summary>
public class PicturePickViewItem : MonoBehaviour
{
    /// <summary>
    /// Row last passed to ScrollCellIndex; SelectPicture and BroadcastUpdateItem use it.
    /// </summary>
    private int _idx;

    private PicturePick _picturePick;
    private List<PicturePickItem> _items;

    /// <summary>
    /// First item index this cell last drew; stays -1 until the first real row, so the first draw
    /// frees nothing.
    /// </summary>
    private int _si = -1;
    private RawImage[] _pictures = new RawImage[FIELD_NUM];

    /// <summary>
    /// Items per row; PicturePickUI uses it for its row count too.
    /// </summary>
    public const byte FIELD_NUM = 4;

    public RawImage ic_Picture1;
    public RawImage ic_Picture2;
    public RawImage ic_Picture3;
    public RawImage ic_Picture4;
    public Button ic_Button1;
    public Button ic_Button2;
    public Button ic_Button3;
    public Button ic_Button4;

    private void ScrollCellIndex(int idx)
    {
        gameObject.name = "Cell " + idx.ToString();
        _idx = idx;

        // One-time setup, so the listeners are added only once however often the cell is reused.
        if (null == _items)
        {
            _picturePick = CommonObject<PicturePick>.Object;
            _items = _picturePick.Items;
            // 圖片按鍵
            ic_Button1.onClick.AddListener(() => SelectPicture(0));
            ic_Button2.onClick.AddListener(() => SelectPicture(1));
            ic_Button3.onClick.AddListener(() => SelectPicture(2));
            ic_Button4.onClick.AddListener(() => SelectPicture(3));
            _pictures[0] = ic_Picture1;
            _pictures[1] = ic_Picture2;
            _pictures[2] = ic_Picture3;
            _pictures[3] = ic_Picture4;
        }

        var seekPos = idx * FIELD_NUM;
        // With 9 items allCnt is 3, so row 3 is the extra row PicturePickUI adds while more
        // remain.
        var allCnt = _items.Count / FIELD_NUM + (_items.Count % FIELD_NUM == 0 ? 0 : 1);

        // 取得更多圖片
        if (idx >= allCnt)
        {
            _picturePick.Send_GetList();
            for (int loop = 0; loop < _pictures.Length; ++loop)
            {
                _pictures[loop].texture = null;
                _pictures[loop].gameObject.SetActive(false);
            }
        }
        else
        {
            // 載入圖片
            #region -- 釋放離此頁較遠的圖片 --
            if (-1 < _si)
            {
                // The four items this cell drew before lose isActive. Items 96 places (24 rows)
                // before and after the new row then lose their texture unless some cell still
                // marks them. Example: seekPos 120, loop 0 checks items 24 and 216.
                for (int loop = 0; loop < _pictures.Length; ++loop)
                {
                    // 設定可更刪掉的圖片
                    if (_si + loop < _items.Count)
                        _items[_si + loop].isActive = false;

                    // 往下+1頁
                    var checkIdx = seekPos + loop - FIELD_NUM * 24;
                    if (0 <= checkIdx && checkIdx < _items.Count)
                        if (false == _items[checkIdx].isActive)
                            if (_items[checkIdx].Picture)
                                DestroyImmediate(_items[checkIdx].Picture);

                    // 往上+1頁
                    checkIdx = seekPos + loop + FIELD_NUM * 24;
                    if (0 <= checkIdx && checkIdx < _items.Count)
                        if (false == _items[checkIdx].isActive)
                            if (_items[checkIdx].Picture)
                                DestroyImmediate(_items[checkIdx].Picture);
                }
            }
            #endregion

            // Remembered so the next draw can clear these items' isActive.
            _si = seekPos;
            // 出現在此頁的圖片
            PicturePickItem _item = null;
            PicturePickItem _emptyItem = null;
            for (int loop = 0; loop < _pictures.Length; ++loop)
            {
                if (seekPos + loop < _items.Count)
                {
                    _item = _items[seekPos + loop];
                    // 設定圖片出現在此頁
                    _items[seekPos + loop].isActive = true;
                }
                else
                {
                    // Slots past the end share one blank item with no path or bytes, so they are
                    // hidden.
                    if (null == _emptyItem)
                        _emptyItem = new PicturePickItem();
                    _item = _emptyItem;
                }

                // On iPhone a slot needs FileBytes; elsewhere it needs FilePath.
                bool _playable = true;
                #region
                // iOS
                if (Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    if (null == _item.FileBytes)
                        _playable = false;
                }
                // 其他平台
                else
                {
                    if (string.IsNullOrEmpty(_item.FilePath))
                        _playable = false;
                }
                #endregion

                if (false == _playable)
                {
                    _pictures[loop].texture = null;
                    _pictures[loop].gameObject.SetActive(false);
                }
                else
                {
                    // 先建立圖片
                    #region
                    if (!_item.Picture)
                    {
                        // The 0×0 texture is resized by LoadImage. If the file is missing it stays
                        // blank but is still cached, and it is only built again after it has been
                        // freed.
                        var _pic = new Texture2D(0, 0, TextureFormat.ARGB32, false);
                        string filePath = _item.FilePath;

                        if (null == _item.FileBytes)
                        {
                            // Bytes are read once and kept, so a texture built again after a
                            // release skips the disk.
                            if (File.Exists(filePath))
                                _item.FileBytes = File.ReadAllBytes(filePath);
                        }

                        if (_item.FileBytes != null)
                            _pic.LoadImage(_item.FileBytes);

                        _item.Picture = _pic;
                    }

                    _pictures[loop].texture = _item.Picture;
                    _pictures[loop].gameObject.SetActive(true);
                    #endregion
                }
            }
        }
    }

    /// <summary>
    /// 選擇圖片
    /// </summary>
    private void SelectPicture(int index)
    {
        // Row 2, button 3 gives item 11; empty slots in the last row are ignored.
        var itemIdx = _idx * FIELD_NUM + index;
        if (itemIdx >= _items.Count)
            return;
        var filePath = _items[itemIdx].FilePath;
        _picturePick.UploadPlayerPicture(filePath, itemIdx);
        _picturePick.CloseUI();
    }

    /// <summary>
    /// 連動基本函式
    /// </summary>
    private void BroadcastUpdateItem(int idx)
    {
        // SeekPos is an item index: 13 gives row 3, and only that cell draws again.
        idx /= FIELD_NUM;
        if (_idx == idx)
            ScrollCellIndex(idx);
    }
}
