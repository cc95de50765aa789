/*
 * Loads GameObject prefabs from asset bundles inside coroutines and keeps one AssetBundleReader
 * per bundle path, so repeated loads share a bundle. LoadPrefab waits for the reader, then for an
 * async asset request, and passes the result to the callback. UnloadUnusedAssets unloads every
 * cached bundle and empties the cache, so later loads create new readers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// 預製物件管理：依資產包路徑快取讀取器
public class PrefabManager
{
    private static PrefabManager _instance;

    public static PrefabManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new PrefabManager();
            }
            return _instance;
        }
    }

    private Dictionary<string, AssetBundleReader> _readers = new Dictionary<string, AssetBundleReader>();

    // 讀取資產包內的預製物件，完成後回呼
    public IEnumerator LoadPrefab(string assetPath, string assetName, Action<GameObject> onLoaded)
    {
        AssetBundleReader reader;
        if (!_readers.TryGetValue(assetPath, out reader))
        {
            reader = new AssetBundleReader(assetPath, null);
            _readers.Add(assetPath, reader);
        }
        while (!reader.isDone)
        {
            yield return null;
        }

        AssetBundleRequest request = reader.assetBundle.LoadAssetAsync<GameObject>(assetName);
        while (!request.isDone)
        {
            yield return null;
        }

        // A missing asset gives onLoaded null.
        onLoaded(request.asset as GameObject);
    }

    // 卸載快取的資產包
    public void UnloadUnusedAssets()
    {
        foreach (AssetBundleReader reader in _readers.Values)
        {
            reader.UnloadAssetBundles();
        }
        _readers.Clear();
    }
}
