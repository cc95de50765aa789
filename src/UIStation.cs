/*
 * Keeps a singleton registry that maps each UI controller type listed in GameRegistry.UI to its
 * live controller. Class<TUI>() creates controllers lazily, and their prefabs are loaded from one
 * asset bundle per type. LoadDependencies queues types, and a single coroutine drains that queue
 * frame by frame: it opens bundles, starts asset loads and hands finished prefabs to their
 * controllers in request order. Unload marks types for destruction; Update then runs ClearGarbage,
 * which frees each bundle and GameObject, resets the registry slot and recounts visible windows.
 * Awake must run first, since _allUI, _Garbage and _loadTimes stay null until Init builds them.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

// 使用者介面 公共父類別
public class UIStation : MonoBehaviour
{
    // 註冊快字典
    protected Dictionary<Type, UIController> _allUI = null;
    /// <summary>
    /// Types waiting for destruction; Unload fills it, and CancelUnload or ClearGarbage empties it.
    /// </summary>
    protected List<Type> _Garbage;
    /// <summary>
    /// Holds ClearGarbage while garbage is pending and null otherwise, so Update and OnDestroy only
    /// clean up when something was marked.
    /// </summary>
    protected Action DestroyGarbage;
    /// <summary>
    /// Raised through OnMain, which Class&lt;TUI&gt;() calls when most UIs are fetched.
    /// </summary>
    public Action DoTopUIHideEvent;
    /// <summary>
    /// Raised by CountUI when exactly one counted window is visible.
    /// </summary>
    public Action DoTopUIShowEvent;

    // UI顯示的排序順序
    Dictionary<Type, int> _sortOrders = new Dictionary<Type, int>();

    /// <summary>
    /// FIFO queue of types awaiting a prefab; entry n lines up with _loaders[n] and the coroutine's
    /// assetRequests[n], and all three are trimmed together from the front.
    /// </summary>
    List<Type> _TypeRequests = new List<Type>();
    List<AssetBundleReader> _loaders = new List<AssetBundleReader>();
    /// <summary>
    /// One reader per registered type, kept after loading so ClearGarbage can unload the bundle;
    /// Init creates every entry as null.
    /// </summary>
    Dictionary<Type, AssetBundleReader> _allLoader = new Dictionary<Type, AssetBundleReader>();

    public void LoadDependencies(Type findType)
    {
        if (findType == null)
            return;
        // A type is ignored while it is still queued, so it never gets two readers at once; once
        // its prefab is delivered it can be queued again.
        if (_TypeRequests.Contains(findType))
            return;

        _TypeRequests.Add(findType);
        StartCoroutine(LoadProcess(findType));
    }

    IEnumerator LoadProcess(Type findType)
    {
        // Only the coroutine started for the first queued type keeps running. Example: requests
        // for A then B make B's coroutine stop here, and A's coroutine picks up B on its next
        // frame.
        if (_TypeRequests.Count > 1)
            yield break;

        List<AssetBundleRequest> assetRequests = new List<AssetBundleRequest>();

        if (GlobalDefine.LOAD_EDITOR_ASSET)
        {
            // In editor-asset mode no bundle is read: each frame one queued type gets its request
            // time stamped and is dropped from the queue.
            while (_TypeRequests.Count > 0)
            {
                yield return null;

                findType = _TypeRequests[0];// 目前UI
                int index;
                if ((index = Array.IndexOf<Type>(GameRegistry.UI, findType)) >= 0)
                    _loadTimes[index] = System.DateTime.Now;
                _TypeRequests.RemoveAt(0);
            }
        }
        else
        {
            // Each pass waits a frame, then opens readers for new requests, starts asset loads on
            // finished bundles and delivers ready prefabs from the front.
            while (_TypeRequests.Count > 0)
            {
                yield return null;

                AssetBundleReader loader;

                // 產生非同步讀取器
                // 檔案名稱都來自於程式類別(類別名稱與資產包檔名必須1:1)
                for (int n = _loaders.Count; n < _TypeRequests.Count; n++)
                {
                    // Starting at _loaders.Count skips types that already have a reader, so only
                    // requests added since the last pass get one.
                    findType = _TypeRequests[n];//當前的UI

                    // debug
                    int index;
                    if ((index = Array.IndexOf<Type>(GameRegistry.UI, findType)) >= 0)
                        _loadTimes[index] = System.DateTime.Now;

                    UIController uiContrller;
                    // The controller may still be null here if Class<TUI>() has not created it
                    // yet; it is passed to the reader as it is.
                    GetPrefabUI(findType, out uiContrller);
                    // The bundle path comes from the type name, e.g. a type named ShopUI reads
                    // "ui/shopui".
                    string assetPath = "ui/" + findType.Name.ToLower();

                    // 讀取AssetBundle
                    loader = new AssetBundleReader(assetPath, uiContrller);
                    _allLoader[findType] = loader;
                    _loaders.Add(loader);
                    // A null placeholder keeps assetRequests aligned with _loaders until the
                    // bundle finishes.
                    assetRequests.Add(null);
                }

                // 監控每個AssetBundle是否可以對內部的資產物件做讀取
                AssetBundleRequest assetRequest;

                // 檢查是可以讀取內容資產，避免未完成就讀取內容
                for (int n = 0; n < assetRequests.Count; n++)
                {
                    loader = _loaders[n];
                    if (!loader.isDone)
                        continue;

                    assetRequest = assetRequests[n];
                    if (assetRequest == null)
                    {
                        // 讀取AssetBundle內的資產
                        findType = _TypeRequests[n];
                        string assetName = findType.Name;
                        // The bundle name is lowercased, but the asset inside must carry the type
                        // name with its original case.
                        assetRequests[n] = loader.assetBundle.LoadAssetAsync<GameObject>(assetName);
                    }
                }

                // 逐一讀取每個預製物件的資訊
                while (assetRequests.Count > 0)
                {
                    // Delivery stops at the first entry that has not started or finished loading,
                    // so prefabs arrive in request order even if a later one finishes first.
                    assetRequest = assetRequests[0];
                    if (assetRequest == null)
                        break;
                    if (!assetRequest.isDone)
                        break;

                    findType = _TypeRequests[0];
                    RETURN_TAG_GUI(findType, assetRequest.asset as GameObject);
                    // The front entry of all three parallel lists is removed together to keep
                    // their indices aligned.
                    _TypeRequests.RemoveAt(0);
                    _loaders.RemoveAt(0);
                    assetRequests.RemoveAt(0);
                }
            }
        }
    }

    // 取得UI預製物件
    public bool GetPrefabUI<TUI>(out UIController ui) where TUI : UIController
    {
        Type uiType = typeof(TUI);
        return _allUI.TryGetValue(uiType, out ui);
    }

    // 設定新建立的UI物件到字典
    public void SetPrefabUI<TUI>(UIController ui) where TUI : UIController
    {
        UIController oldUI;
        // Only replaces an existing entry; a type absent from the registry is ignored rather than
        // added.
        if (GetPrefabUI<TUI>(out oldUI))
            _allUI[typeof(TUI)] = ui;
    }

    // 設定新建立的UI物件到字典
    public void SetPrefabUI(Type classType, UIController ui)
    {
        if (_allUI.ContainsKey(classType))
            _allUI[classType] = ui;
    }

    // 取得UI預製物件
    public bool GetPrefabUI(Type type, out UIController ui)
    {
        return _allUI.TryGetValue(type, out ui);
    }

    // 靜態植入
    public static TUI Class<TUI>() where TUI : UIController
    {
        UIController uiObj;
        // Any type not listed in GameRegistry.UI is logged as an error and returns null.
        if (!Instance.GetPrefabUI<TUI>(out uiObj))
        {
            Debug.LogError(string.Format("使用者介面沒有註冊型別：{0}", typeof(TUI).Name));
            return null;
        }

        // First access builds an inactive GameObject with a RectTransform and adds the controller
        // component.
        if (uiObj == null)
        {
            int sortOrder = 0;
            // Types missing from the sort order table keep order 0.
            Instance._sortOrders.TryGetValue(typeof(TUI), out sortOrder);
            int typeIndex = Array.IndexOf<Type>(GameRegistry.UI, typeof(TUI));
            // typeIndex is not negative here, because every registry key came from
            // GameRegistry.UI.
            Type type = typeIndex < 0 ? null : GameRegistry.UI[typeIndex];
            GameObject uiGO = new GameObject(type.Name, new Type[] { typeof(RectTransform) });
            uiGO.SetActive(false);
            uiObj = uiGO.AddComponent<TUI>();
            uiObj.TypeIndex = typeIndex;// 註冊用以查表Bundle
            uiObj.OrderIndex = sortOrder;
            Instance.SetPrefabUI<TUI>(uiObj);
        }

        // Fetching any UI other than CommonUI, MessageUI or BigMapUI fires the top-UI hide event;
        // LoadingUI fires it only while already visible.
        if (uiObj.name != "CommonUI" && uiObj.name != "MessageUI" && uiObj.name != "BigMapUI")
            if (uiObj.name != "LoadingUI" || uiObj.Visible)
                Instance.OnMain();

        return uiObj as TUI;
    }

    // HideAllUI
    public void HideAllUI()
    {
        foreach (UIController ui in _allUI.Values)
        {
            if (!ui)
                continue;
            if (ui.name != "CommonUI" && ui.name != "MessageUI")
                ui.Visible = false;
        }
    }

    // 取得UI是否存在
    public static bool Exist<TUI>() where TUI : UIController
    {
        UIController uiObj;
        Instance.GetPrefabUI<TUI>(out uiObj);
        return uiObj != null;
    }

    // 取得UI是否存在
    public static bool Exist(string uiName)
    {
        try
        {
            // A name that does not resolve, or a type missing from the registry, throws inside the
            // try and yields false.
            Type type = Type.GetType(uiName);
            UIController ui = Instance._allUI[type];
            return (ui != null);
        }
        catch
        {
            return false;
        }
    }

    // 刪除UI
    public void Unload(Type type)
    {
        if (type == null)
            return;
        UIController ui;
        if (GetPrefabUI(type, out ui) && ui != null)
        {
            // Destruction is deferred to the next Update, so CancelUnload can still withdraw the
            // type before then.
            _Garbage.Add(type);
            DestroyGarbage = ClearGarbage;
        }
    }

    // 取消刪除UI
    public void CancelUnload(Type type)
    {
        if (_Garbage.Contains(type))
        {
            _Garbage.Remove(type);
            // Clearing the delegate when the list empties stops Update from running an empty
            // cleanup with its forced garbage collection.
            if (_Garbage.Count <= 0)
                DestroyGarbage = null;
        }
    }

    //  清理所有等待刪除UI的垃圾
    public void ClearGarbage()
    {
        UIController ui;
        // Iterating backwards lets each entry be removed by index without skipping any.
        for (int n = _Garbage.Count - 1; n >= 0; n--)
        {
            var type = _Garbage[n];
            
            if (GetPrefabUI(type, out ui) && ui != null)
            {
                // Init added every registered type as a key, so this lookup finds an entry for any
                // type that passed GetPrefabUI.
                var loader = _allLoader[type];
                if (loader != null)
                {
                    loader.UnloadAssetBundles();
                    _allLoader[type] = null;
                }

                GameObject.DestroyImmediate(ui.gameObject, true);
                // The slot is reset to null rather than removed, so a later Class<TUI>() rebuilds
                // the controller.
                _allUI[type]=null;
                ui = null;
            }

            _Garbage.RemoveAt(n);
        }

        DestroyGarbage = null;

        // Runs once for the whole batch; the recount afterwards fires DoTopUIShowEvent if one
        // window is left.
        PrefabManager.Instance.UnloadUnusedAssets();
        Resources.UnloadUnusedAssets();
        System.GC.Collect();

        CountUI();
    }

    //  算一下目前開著了幾個視窗了呢XD
    public void CountUI()
    {
        UIcount = 0;
        foreach (UIController ui in _allUI.Values)
        {
            if (!ui || !ui.Visible)
                continue;
            // CommonUI, MessageUI and NewMessageUI are never counted, and LoadingUI counts only
            // while visible.
            if (ui.name != "CommonUI" && ui.name != "MessageUI" && ui.name != "NewMessageUI")
            {
                // LoadingUI 隱藏時不計入
                if (ui.name == "LoadingUI" && ui.Visible)
                    UIcount++;
                else if (ui.name != "LoadingUI")
                    UIcount++;
            }
        }
        
        // Example: with only ShopUI and CommonUI visible, the count is 1 and the show event fires.
        if (UIcount == 1)
        {
            if (DoTopUIShowEvent != null)
                DoTopUIShowEvent();
        }
    }
    int UIcount = 0;    //顯示中的視窗數量

    // 是否有後台
    public bool CancelQuit
    {
        get
        {
            CountUI();
            // Recounts on every read; true when two or more counted windows are visible.
            return UIcount > 1;
        }
    }

    // 回到主介面
    public void OnMain()
    {
        if (DoTopUIHideEvent != null)
            DoTopUIHideEvent();
    }


    // 其他
    private DateTime[] _loadTimes;

    void RETURN_TAG_GUI(Type findType, GameObject assetPrefab)
    {
        CommonObject<ImageManager>.Object.UnloadUnusedAssets();

        int findIndex = Array.IndexOf<Type>(GameRegistry.UI, findType);
        if (findIndex < 0)
        {
            Debug.LogError(string.Format("找不到註冊的UI型別：{0}", findType.Name));
            return;
        }

        UIController ui;
        // A prefab is attached only if Class<TUI>() has already created the controller; otherwise
        // this method does not store it.
        if (GetPrefabUI(findType, out ui) && ui != null)
        {
            // A controller that already holds a prefab logs a duplicate-load error and keeps its
            // current prefab.
            if (ui.HasPrefabObject)
            {
                Debug.LogError(string.Format("重複載入UI：{0}", findType.Name));
            }
            else
            { 
                System.DateTime now = System.DateTime.Now;
                System.TimeSpan deltaSec = now - _loadTimes[findIndex];
                // 設定對應 AssetBundle
                ui.LoadPrefab(assetPrefab);
            }
        }
    }

    // 崁入
    public static UIStation Instance { get; private set; }

    void Awake()
    {
        Instance = this;
        Init();
    }

    // 初始化
    void Init()
    {
        // All three are sized by GameRegistry.UI; _loadTimes is indexed by a type's position in
        // that array.
        _allUI = new Dictionary<Type, UIController>(GameRegistry.UI.Length);
        _Garbage = new List<Type>(GameRegistry.UI.Length);
        _loadTimes = new System.DateTime[GameRegistry.UI.Length];//debug

        // 防呆重複的UI加入
        _sortOrders = new Dictionary<Type, int>();
        foreach (var uiType in GameRegistry.UI)
        {
            // A type listed twice is registered once, which also keeps _allLoader.Add from
            // throwing on a duplicate key.
            if (_allUI.ContainsKey(uiType))
                continue;
            _allUI.Add(uiType, null);
            _allLoader.Add(uiType, null);
        }

        // 設定顯示順序
        for (int n = 0; n < GameRegistry.UI_SortOrder.Length; n++)
        {
            // A type's sort order is the index of the group that lists it, e.g. a type in
            // UI_SortOrder[2] gets OrderIndex 2.
            var types = GameRegistry.UI_SortOrder[n].UI;
            if (types == null)
                continue;
            foreach (var uiType in types)
            {
                if (uiType == null || uiType == typeof(Nullable))
                    continue;
                // The first group that lists a type wins; later listings only log an error.
                if (_sortOrders.ContainsKey(uiType))
                    Debug.LogError("ＵＩ設定的顯示順序重複：" + uiType.FullName);
                else
                    _sortOrders.Add(uiType, n);
            }
        }
    }

    void Update()
    {
        foreach (UIController ui in _allUI.Values)
        {
            // Unity's bool check also skips controllers whose GameObject has been destroyed.
            if (!ui)
                continue;
            if (ui.UpdateAutoUnload != null)
                ui.UpdateAutoUnload();
        }

        // Pending unloads run after the auto-unload hooks, so an UpdateAutoUnload that calls
        // Unload is handled in the same frame.
        if (DestroyGarbage != null)
            DestroyGarbage();
    }

    void OnDestroy()
    {
        if (DestroyGarbage != null)
            DestroyGarbage();

        // After this, static calls such as Class<TUI>() find a null Instance.
        _allUI = null;
        Instance = null;
    }


    #region 關閉服務

    // 除了常駐的物件外全部砍掉
    void ClearAll()
    {
        // 砍掉註冊UI
        if (_allUI != null)
        {
            foreach (var ui in _allUI.Values)
            {
                // Entries are null for UIs never created through Class<TUI>().
                if (ui != null) //ui未事先預載則是null
                    GameObject.DestroyImmediate(ui.gameObject, true);
            }
            // Clear removes the keys as well, so afterwards every type reads as unregistered.
            _allUI.Clear();
        }
    }

    // 關閉服務
    public void CloseAll()
    {
    }
    #endregion
}
