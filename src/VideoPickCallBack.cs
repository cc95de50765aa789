/*
 * Row cell of the looping scroll that shows up to four video thumbnails. For a row index it shows
 * items idx*4 to idx*4+3 of VideoPick's shared list, creating textures lazily. It frees textures
 * of inactive items 96 positions away. A row past the loaded rows blanks itself and asks VideoPick
 * for the next page. The buttons pass the chosen item to VideoPickUI. BroadcastUpdateItem redraws
 * the cell only when it is showing the row that holds the broadcast item position.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;


public class VideoPickCallBack : MonoBehaviour
{    
    public const byte FIELD_NUM = 4;

    public RawImage ic_Picture1;
    public RawImage ic_Picture2;
    public RawImage ic_Picture3;
    public RawImage ic_Picture4;
    
    public Button ic_Button1;
    public Button ic_Button2;
    public Button ic_Button3;
    public Button ic_Button4;
    
    private int _idx;
    private List<VideoPickItem> _items;
    private VideoPick _videoPick;
    
    /// <summary>
    /// Holds the first item index shown last time, or -1 before the first display.
    /// </summary>
    private int _si = -1;
    
    private RawImage[] _pictures = new RawImage[4];
    
    private void Start()
    {
    }

    private void ScrollCellIndex(int idx)
    {
        name = "Cell " + idx;

        _idx = idx;
        // The first call wires the cell once. _items is the same List object VideoPick appends to
        // and clears, so new pages appear without rebinding.
        if (_items == null)
        {
            _videoPick = VideoPick.Instant;
            _items = _videoPick.VideoList;
            
            ic_Button1.onClick.AddListener(()=> SelectPicture(0));
            ic_Button2.onClick.AddListener(()=> SelectPicture(1));
            ic_Button3.onClick.AddListener(()=> SelectPicture(2));
            ic_Button4.onClick.AddListener(()=> SelectPicture(3));
            
            _pictures[0] = ic_Picture1;
            _pictures[1] = ic_Picture2;
            _pictures[2] = ic_Picture3;
            _pictures[3] = ic_Picture4;
        }
        int pindex = idx * FIELD_NUM;
        // This is the row count, rounded up. For example, 70 items give 17 + 1 = 18 rows (0–17),
        // so row 18 is the extra row UpdateList adds while more pages remain.
        int count = _items.Count / FIELD_NUM + (_items.Count % FIELD_NUM == 0 ? 0 : 1);
        bool bWrongReq = (idx >= count);
        if (bWrongReq)
        {
            // The extra row acts as the load trigger; Send_GetList ignores the request while a
            // page is loading or after the last one.
            _videoPick.Send_GetList();
            for (int i = 0; i < _pictures.Length; i++)
            {
                _pictures[i].texture = null;
                _pictures[i].gameObject.SetActive(false);
            }
            return;
        }
        
        //檢查過時的圖片，解除記憶體
        if (_si >= 0)
        {
            // Before moving to a new row, the previous four items are marked inactive. Then
            // thumbnails 96 items before and after the new position are destroyed unless another
            // cell has marked them active. For example, pindex 120 and i 0 check items 24 and 216.
            for (int i = 0; i < _pictures.Length; i++)
            {
                if (_si + i < _items.Count)
                {
                    _items[_si + i].isActive = false;
                }
                
                int si = pindex + i - VideoPick.MAX_POOL_RANGE;
                if (0 <= si && si < _items.Count)
                {            
                    if (!_items[si].isActive && _items[si].Picture)
                    {
                      GameObject.DestroyImmediate(_items[si].Picture);
                    }
                }
                    
                si = pindex + i + VideoPick.MAX_POOL_RANGE;
                if (0 <= si && si < _items.Count)
                {            
                    if (!_items[si].isActive && _items[si].Picture)
                    {
                        GameObject.DestroyImmediate(_items[si].Picture);
                    }
                }
            }
        }
        
        _si = pindex;
        VideoPickItem item;
        VideoPickItem empty = null;
        Texture2D t;
        for (int i=0; i < _pictures.Length; i++)
        {
            if (pindex + i < _items.Count)
            {
                item = _items[pindex + i];
                // The active mark keeps other cells' cleanup from destroying a texture this cell
                // is showing.
                _items[pindex + i].isActive = true;
            }
            else
            {
                // A single empty item with a null FilePath stands in for every slot past the end
                // of the list, so those slots are hidden.
                if (empty == null)
                {
                    empty = new VideoPickItem();
                }
                item = empty;
            }
            
            if (string.IsNullOrEmpty(item.FilePath))
            {
                _pictures[i].texture = null;
                _pictures[i].gameObject.SetActive(false);     
                continue;
            }
            
            if (!item.Picture)
            {
                // Texture2D starts at 0×0 and LoadImage resizes it to the decoded image. The
                // texture is stored even when there were no bytes, so the load is not tried again.
                t = new Texture2D(0, 0, TextureFormat.ARGB32, false);
                string filepath = item.FilePath;
                if (item.FileBytes == null && File.Exists(filepath)) 
                {
                    item.FileBytes = File.ReadAllBytes(filepath);
                }
                if (item.FileBytes != null)
                {
                    t.LoadImage(item.FileBytes);
                }
                item.Picture= t;
            }
                    
            _pictures[i].texture = item.Picture;                    
            _pictures[i].gameObject.SetActive(true);
        }
    }

    private void SelectPicture(int index)
    {
        // The slot maps to an item index; for example, row 3 button 2 is item 14. An index past
        // the list is ignored.
        int selIndex = _idx * FIELD_NUM + index;
        if (selIndex >= _items.Count)
        {
            return;
        }
        string value = _items[selIndex].FilePath;
        UIStation.Class<VideoPickUI>().SelectVideo(_items[selIndex]);
        Debug.Log(value);
        AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
    }
    private void BroadcastUpdateItem(int idx)
    {
        // The broadcast item position is turned into a row, so SeekPos 32 redraws only the cell
        // showing row 8.
        idx = idx / FIELD_NUM;
        if (_idx == idx)
        {
            ScrollCellIndex(idx);
        }
    }
}
