/*
 * Singleton that scans device folders for .mp4 files in pages of 32 and feeds them to VideoPickUI.
 * OpenUI resets paging and shows the UI. Each Send_GetList starts a coroutine on App.Behaviour,
 * which pulls paths from a lazy recursive directory walk and, on mobile, grabs two thumbnail
 * sizes. Results pass through the shared packet to Response_GetList, which appends them to
 * _videoList and refreshes the UI. CloseUI destroys the thumbnails and advances _generation, so a
 * running coroutine stops and drops its page.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Plugins.Android;
using UnityEngine;

public class VideoPickItem
{
    public string FilePath;
    public byte[] FileBytes;
    public byte[] FileBytesBig;
    public Texture2D Picture;
    public bool isActive;
    public int VideoTime;
}

public class Packet_GetDeviceVideoFiles
{
    public uint SeekPos;
    public VideoPickItem[] Items;
}

public class VideoPick
{
    public enum VideoPickState
    {
        SignUP,
        EditSong
    }
    
    /// <summary>
    /// Created on the first read of Instant and kept for the rest of the process.
    /// </summary>
    private static VideoPick _instant;
    public static VideoPick Instant
    {
        get
        {
            if (_instant == null)
            {
                _instant = new VideoPick();
            }
            return _instant;
        }
    }
    
    public VideoPickState State;
    public byte SongIndex;
    
    
    public const ushort MAX_GET_RECORD = 32;    
    /// <summary>
    /// This is three pages. VideoPickCallBack releases the thumbnails of items this far before or
    /// after the row it shows.
    /// </summary>
    public const ushort MAX_POOL_RANGE = 96; // MAX_GET_RECORD * 3
    
    private VideoPickUI _ui;
    private int _SeekPos;
    public int SeekPos { get { return _SeekPos; } }
    
    private List<VideoPickItem> _videoList = new List<VideoPickItem>();
    
    private bool _IsDoneGetList;    
    private bool _IsDoneGetAll;
    public bool IsDoneGetList { get { return _IsDoneGetList; } }
    public bool IsDoneGetAll { get { return _IsDoneGetAll; } }
    
    private string _uploadFile;

    public void OpenUI(VideoPickState state, byte index)
    {
        // Paging flags reset here, but _videoList is cleared and _generation advanced only in
        // CloseUI.
        _SeekPos = 0;
        _IsDoneGetList = false;
        _IsDoneGetAll = false;
        SongIndex = index;
        State = state;

        if (!_ui)
        {
            _ui = UIStation.Class<VideoPickUI>();
        }
        _ui.Show();
    }
    
    public void CloseUI()
    {
        if (_ui)
        {
            _ui.Hide();
        }

        _SeekPos = 0;
        _IsDoneGetList = false;
        _IsDoneGetAll = false;
        
        // Textures are Unity objects, so they are destroyed explicitly before the list drops its
        // references.
        foreach (VideoPickItem vi in _videoList)
        {
            if (vi.Picture)
            {
                GameObject.DestroyImmediate(vi.Picture);
            }
        }
        _videoList.Clear();
        // Advancing the generation makes any running coroutine leave its loop and skip the
        // callback. For that reason _isLoading is cleared here rather than by the coroutine.
        _generation++;
        _isLoading = false;
    }
    public List<VideoPickItem> VideoList { get { return _videoList; } }
    
    private Packet_GetDeviceVideoFiles packet = new Packet_GetDeviceVideoFiles();
    

    /// <summary>
    /// Only advances once the previous page has arrived; while any page is still loading, repeated
    /// calls return without doing anything.
    /// </summary>
    public void Send_GetList()
    {
        // Trace: on the first call, _SeekPos is 0 and no page is done, so it loads from 0. After
        // that page arrives, _SeekPos becomes 32 and the next page loads. If _SeekPos is past 0
        // and the page is not done, the call returns.
        if (_IsDoneGetAll || _isLoading)
        {
            return;
        }

        if(_IsDoneGetList)
        {
            // _SeekPos only counts items; the coroutine continues from the saved _enumerator
            // rather than seeking to this position.
            _SeekPos += MAX_GET_RECORD;
        } else {
            if (_SeekPos > 0)
            {
                return;
            }
        }
        
        Send_GetList(_SeekPos);
    }
    
    /// <summary>
    /// The enumerator keeps its place between pages and is created afresh only when a load starts
    /// at position 0 or below.
    /// </summary>
    private IEnumerator<string> _enumerator;
    private bool _isLoading;
    private int _generation;
    
    private void Send_GetList(int seekPos)
    {
        _IsDoneGetList = false;
        _isLoading = true;
        
        App.Behaviour.StartCoroutine(Send_GetList_Coroutine(seekPos, Response_GetList));
    }
    
    private IEnumerator Send_GetList_Coroutine(int seekPos, Action callback)
    {
        // The captured generation lets this coroutine notice a CloseUI that happens while it is
        // running.
        int generation = _generation;
        string[] directories={
            "/sdcard/DCIM", "/sdcard/Pictures"
        };
        
        if (Application.isMobilePlatform)
        {
            // On mobile the Java helper is initialised before any thumbnail call.
            AndroidVideoBitmap.InitAndroidJavaClass();
        }
        
        if (seekPos <= 0)
        {
            _enumerator = EnumerateFiles(directories);
        }
        
        List<VideoPickItem> lis = new List<VideoPickItem>(MAX_GET_RECORD);    
        // The generation is checked before MoveNext, so once CloseUI runs no further files are
        // pulled from the enumerator.
        while (generation == _generation && _enumerator.MoveNext())
        {
            byte[] fileBytes = null;
            string filePath = _enumerator.Current;
            byte[] fileBytesBig = null;
            
            // On other platforms both byte arrays stay null, and VideoPickCallBack then reads the
            // file from disk itself.
            if (Application.isMobilePlatform)
            {
                // The 128×128 image is the list thumbnail and the 640×360 image is the upload
                // preview. A file that yields either as empty is skipped without counting toward
                // the page.
                fileBytes = AndroidVideoBitmap.createVideoBitmapBytes(filePath, 128, 128);
                if (fileBytes == null || fileBytes.Length == 0)
                {
                    yield return null;
                    continue;
                }

                fileBytesBig = AndroidVideoBitmap.createVideoBitmapBytes(filePath, 640, 360);
                if (fileBytesBig == null || fileBytesBig.Length == 0)
                {    
                    yield return null;
                    continue;
                }
            }
            
            VideoPickItem item = new VideoPickItem();
            item.FilePath = filePath;
            item.FileBytes = fileBytes;
            item.FileBytesBig = fileBytesBig;

            lis.Add(item);
            seekPos++;

            // The loop breaks before yielding, so a full page finishes in the same frame as its
            // 32nd item.
            if (lis.Count >= MAX_GET_RECORD)
            {
                break;
            }
            yield return null;    
        }

        // A stale coroutine leaves _isLoading alone, since CloseUI has already reset it.
        if (generation != _generation)
        {
            yield break;
        }
        _isLoading = false;

        // The one packet object is reused, and its Items array is replaced for every page.
        packet.Items = lis.ToArray();
        if (callback != null)
        {
            callback();
        }
    }
        
    //取得目錄中的檔案
    private IEnumerator<string> EnumerateFiles(string[] paths)
    {    
        // Walks breadth-first. Subdirectories are appended while the for loop runs, and Count is
        // read again on every pass, so nested folders are visited too. Listings happen only as
        // MoveNext asks for the next file. A missing root is logged and skipped. The list is
        // cleared before the next root starts.
        List<string> directories=new List<string>();
        foreach( string path in paths ) {
            if (!Directory.Exists(path))
            {
                Debug.LogError("影片目錄不存在：" + path);
                continue;
            }

            directories.Add(path);
            for (int i = 0; i < directories.Count; i++) 
            {
                directories.AddRange(Directory.GetDirectories(directories[i]));
                string[] files = Directory.GetFiles(directories[i],"*.*");
                foreach (string file in files)
                {
                    // The match is case-insensitive, so "CLIP.MP4" is yielded while ".mov" files
                    // are skipped.
                    if(! file.EndsWith(".mp4", StringComparison.OrdinalIgnoreCase))
                    {
                        continue;
                    }
                    yield return file;
                }
            }
            directories.Clear();    
        }
    }
    
    private void Response_GetList()
    {
        // If no UI exists, the page is discarded and _IsDoneGetList stays false.
        if (!_ui)
        {
            return;
        }
        
        _videoList.AddRange(packet.Items);
        _IsDoneGetList = true;
        // A short page marks the end. With 70 files, the pages are 32, 32 and 6, and the third one
        // ends paging. With exactly 64 files, a third call returns 0 items, which also ends it.
        _IsDoneGetAll = packet.Items.Length == 0 || packet.Items.Length < MAX_GET_RECORD;
        _ui.UpdateList();
    }
    
    public void SetUploadVideo(string filePath)
    {
        if (filePath == null)
        {
            return;
        }
        // A null path is ignored, so the previous value is kept.
        _uploadFile = filePath;
    }

    public void Send_Protocol_UploadURL(string SongName, string URL)
    {
        // State and SongIndex from the last OpenUI decide whether this sends a sign-up or an edit
        // of that song.
        if (State == VideoPickState.SignUP)
        {
            PlayerControl.CurrentControl.SendSignUp(SongName, URL);
        }
        else if (State == VideoPickState.EditSong)
        {
            PlayerControl.CurrentControl.SendEdit(SongIndex, SongName, URL);
        }
    }
}
