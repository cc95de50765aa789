/*
 * Lists picture files found on the device in pages of 32, and uploads a chosen one as the player's
 * picture. Send_GetList starts a coroutine that pulls paths from one shared file enumerator and
 * builds thumbnail items. The coroutine puts the page in a shared packet and calls
 * Response_GetList, which appends it to Items and refreshes the UI. _IsLoading allows one page to
 * load at a time, and _Generation lets CloseUI cancel a page in flight. UploadPlayerPicture
 * decodes the chosen file into a texture and hands it to the uploader.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Plugins.Android;


///////////////////////////////////////////////////////////////////////
public class PicturePick
{
    public const ushort MAX_GET_RECORD = 32; // const
    public const ushort MAX_POOL_RANGE = 3 * MAX_GET_RECORD; // const

    private PicturePickUI _UI = null;
    private int _SeekPos = 0;
    private bool _IsDoneGetList = false;
    private bool _IsDoneGetAll = false;
    private bool _IsLoading = false;
    /// <summary>
    /// CloseUI bumps this. Each coroutine captures it at start, and once the value differs the
    /// coroutine stops and discards its page.
    /// </summary>
    private int _Generation = 0;
    private List<PicturePickItem> _items = new List<PicturePickItem>();
    public int SeekPos { get { return _SeekPos; } }
    public bool IsDoneGetList { get { return _IsDoneGetList; } }
    public bool IsDoneGetAll { get { return _IsDoneGetAll; } }

    public void OpenUI()
    {
        // Resetting these makes the next Send_GetList request position 0, which restarts the file
        // enumerator.
        _SeekPos = 0;
        _IsDoneGetList = false;
        _IsDoneGetAll = false;  
        if (!_UI) { _UI = UIStation.Class<PicturePickUI>(); }
        _UI.Show();
    }

    public void CloseUI()
    {
        if (_UI) { _UI.Hide(); }
        _IsLoading = false;
        // A page still loading for the closed window stops and is dropped.
        _Generation++;
        _SeekPos = 0;
        _IsDoneGetList = false;
        _IsDoneGetAll = false;
        // Textures held by listed items are destroyed here, since clearing the list alone would
        // leave them in memory.
        foreach (var it in _items)
            if (it.Picture) Object.DestroyImmediate(it.Picture);
        _items.Clear();
    }

    public List<PicturePickItem> Items { get { return _items; } }
    public void Send_GetList()
    {
        if (_IsDoneGetAll || _IsLoading) return;
        // After a finished page the position moves one page ahead (0, 32, 64); while any page
        // is still loading, the call does nothing.
        if (_IsDoneGetList) _SeekPos += MAX_GET_RECORD;
        else if (_SeekPos > 0) return;
        // The position only decides whether the coroutine restarts the enumerator. Later pages
        // resume where the previous page stopped, so with _SeekPos 64 the third page continues
        // after the last file the second page took.
        Send_GetList(_SeekPos);
    }

    private void Send_GetList(int seekPos)
    {
        _IsDoneGetList = false;
        _IsLoading = true;
        App.Behaviour.StartCoroutine(Send_GetList_Coroutine(seekPos, Response_GetList));
    }

    IEnumerator Send_GetList_Coroutine(int seekPos, System.Action callback)
    {
        int generation = _Generation;
        var directories = new string[] { "/sdcard/DCIM", "/sdcard/Pictures" };
        var packet = CommonObject<Packet_Character>.Object.GetDevicePictureFiles;
        if (Application.isMobilePlatform) AndroidBitmap.InitAndroidJavaClass();
        if (seekPos <= 0) _enumerator = EnumerateFiles(directories);

        var items = new List<PicturePickItem>(MAX_GET_RECORD);
        // Checking the generation on each pass stops the walk soon after CloseUI. Yielding once
        // per item spreads the thumbnail work over frames.
        while (generation == _Generation && _enumerator.MoveNext())
        {
            var fileBytes = _enumerator.Current as byte[];
            var filePath = _enumerator.Current as string;
            if (Application.isMobilePlatform) {
                fileBytes = AndroidBitmap.createSampleBitmapBytes(filePath, 128, 128);
                // A file whose thumbnail can't be made is skipped and doesn't count toward the 32.
                if (fileBytes == null || fileBytes.Length == 0) { yield return null; continue; }
            }

            var item = new PicturePickItem();
            item.FilePath = filePath;
            item.FileBytes = fileBytes;
            items.Add(item);
            seekPos++;
            if (items.Count >= MAX_GET_RECORD) break;
            yield return null;
        }
        // A cancelled page never reaches the packet or the callback.
        if (generation != _Generation) yield break;
        // The page reaches Response_GetList through this shared packet, not as an argument.
        packet.Items = items.ToArray();
        if (callback != null) callback();
    }

    IEnumerator _enumerator;
    IEnumerator EnumerateFiles(string[] paths)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            var seekPos = 0;
            byte[] bytes = null;
            while (true)
            {
                seekPos++;
                if (bytes == null || bytes.Length == 0) break;
                yield return bytes;
            }
        }
        else
        {
            var directories = new List<string>();
            foreach(var path in paths)
            {
                // A missing root is logged and skipped, and the other roots are still searched.
                if(!Directory.Exists(path))
                {
                    Debug.LogError("圖片目錄不存在：" + path);
                    continue;
                }

                // Each root is walked breadth-first: subdirectories are appended while the index
                // loop runs, so every nested folder gets visited. Clearing afterwards starts the
                // next root afresh.
                directories.Add(path);
                // 遍歷 所有 目錄
                for(int i=0; i<directories.Count; ++i)
                {
                    directories.AddRange(Directory.GetDirectories(directories[i]));
                    var files = Directory.GetFiles(directories[i], "*.*");
                    foreach (var file in files)
                    {
                        // Matching ignores case, so a name like IMG.JPG counts. A name ends with
                        // at most one of these suffixes, so it is yielded once.
                        if(file.EndsWith(".png", System.StringComparison.OrdinalIgnoreCase))
                            yield return file;
                        if(file.EndsWith(".jpg", System.StringComparison.OrdinalIgnoreCase))
                            yield return file;
                        if(file.EndsWith(".jpeg", System.StringComparison.OrdinalIgnoreCase))
                            yield return file;
                    }
                }
                directories.Clear();
            }
        }
    }

    private void Response_GetList()
    {
        // Loading ends even if the window is gone, so a later Send_GetList is not blocked.
        _IsLoading = false;
        if (!_UI) return;
        var packet = CommonObject<Packet_Character>.Object.GetDevicePictureFiles;
        _items.AddRange(packet.Items);
        _IsDoneGetList = true;
        // A short page ends the listing. With 70 files the pages hold 32, 32 and 6, and the 6 sets
        // the flag; with exactly 64 files, a third, empty page sets it.
        _IsDoneGetAll = packet.Items.Length == 0 || packet.Items.Length < MAX_GET_RECORD;
        _UI.UpdateList();
    }

    public void UploadPlayerPicture(string filePath, int seekPos)
    {
        if (seekPos < 0) return;
        if(!string.IsNullOrEmpty(filePath))
        {
            if(!File.Exists(filePath))
            {
                MessageDialog.Show("圖片載入失敗", "提示");
                return;
            }
        }
        var bytes = (byte[])null;
        if (Application.isMobilePlatform)
            bytes = AndroidBitmap.createSampleBitmapBytes(filePath, 256, 256);
        else 
            bytes = File.ReadAllBytes(filePath);

        // The 0 by 0 size is a placeholder; LoadImage resizes the texture to the decoded image.
        var picture = new Texture2D(0, 0, TextureFormat.RGBA32, false);
        if(bytes == null || bytes.Length == 0 || !picture.LoadImage(bytes))
        {
            // Nothing else holds the texture on failure, so it is destroyed here.
            Object.DestroyImmediate(picture);
            MessageDialog.Show("圖片載入失敗", "提示");
        }
        else
        {
            // Player data is read before the upload, so the callback changes the card of the
            // player current when the upload started.
            var playerData = PlayerControl.CurrentControl.PlayerData;
            System.Action callback = () => { CommonObject<ImageManager>.Object.ChangeCardImage(
                playerData.CardID, playerData.FacebookUserID, picture); };
            ApplicationUpload.UploadPlayerPicture(picture, bytes, callback);
        }
    }
}
