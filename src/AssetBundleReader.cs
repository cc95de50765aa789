/*
 * Starts an asynchronous bundle load from the persistent data folder in the constructor. Callers
 * poll isDone and then read assetBundle.
 */
using System.IO;
using UnityEngine;

// 非同步讀取資產包 (檔案位於 persistentDataPath，由檔案更新下載)
public class AssetBundleReader
{
    private AssetBundleCreateRequest _request;

    public AssetBundleReader(string assetPath, UIController owner)
    {
        _request = AssetBundle.LoadFromFileAsync(Path.Combine(Application.persistentDataPath, assetPath));
    }

    public bool isDone
    {
        get { return _request.isDone; }
    }

    public AssetBundle assetBundle
    {
        get { return _request.assetBundle; }
    }

    // 卸載資產包，已載入的物件保留
    public void UnloadAssetBundles()
    {
        // assetBundle is null while loading or after a failed load, so Unload runs only on a real
        // bundle.
        if (_request.assetBundle)
        {
            _request.assetBundle.Unload(false);
        }
    }
}
