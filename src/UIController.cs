/*
 * Base for screens whose content prefab UIStation loads. Show activates the object and, if the
 * prefab is not yet attached, asks UIStation to load it. LoadPrefab then parents the controller
 * under its sort-order layer, instantiates the prefab, runs Create, marks it ready and finishes
 * any pending show. Hide deactivates and fires OnHideForm, then either unloads at once or arms a
 * delayed unload through UpdateAutoUnload. LateUpdate routes Escape, once per frame, to the
 * topmost visible screen.
 */
using System;
using UnityEngine;

// 使用者介面控制器 公共父類別
// 預製物件由 UIStation 讀取 (ui/類別名稱)，掛上後建立介面並完成顯示
public class UIController : MonoBehaviour
{
    // 介面顯示/隱藏事件
    public class UIEventHandler
    {
        public Action OnShowForm;
        public Action OnHideForm;
    }

    // 隱藏後自動卸載的等待秒數
    const float AUTO_UNLOAD_SECONDS = 3f;

    // 返回鍵已處理的畫格
    static int _backKeyFrame = -1;

    GameObject _prefabObject;
    bool _isReady;
    /// <summary>
    /// Holds the callback of the latest Show until OnShow runs it; a newer Show replaces it and
    /// Hide clears it, so only the last request's callback runs.
    /// </summary>
    Action _onShown;
    /// <summary>
    /// Realtime, not scaled time, so a zero timeScale does not delay unloading.
    /// </summary>
    float _hideTime;
    UIEventHandler _eventHandler = new UIEventHandler();

    // 每個畫格由 UIStation 呼叫
    public Action UpdateAutoUnload;

    // 在 GameRegistry.UI 的索引
    public int TypeIndex { get; set; }

    // 顯示順序 (GameRegistry.UI_SortOrder 的群組)
    public int OrderIndex { get; set; }

    // 隱藏後是否自動卸載
    public bool AutoUnload { get; set; } = true;

    // 每次隱藏即卸載
    public bool AlwaysUnload { get; set; }

    protected UIEventHandler EventHandler
    {
        get { return _eventHandler; }
    }

    public GameObject PrefabObject
    {
        get { return _prefabObject; }
    }

    public bool HasPrefabObject
    {
        get { return _prefabObject != null; }
    }

    // 預製物件已掛上且 Create 已完成
    public bool IsReady
    {
        get { return _isReady; }
    }

    public bool Visible
    {
        get { return gameObject.activeSelf; }
        set
        {
            if (value)
            {
                Show();
            }
            else
            {
                Hide();
            }
        }
    }

    // 預製物件掛上後建立介面
    protected virtual void Create()
    {
    }

    // 返回鍵：仍有其他介面時關閉自己，只剩自己時詢問是否離開遊戲
    protected virtual void OnBackPressed()
    {
        if (UIStation.Instance.CancelQuit)
        {
            Hide();
        }
        else
        {
            MessageDialog.ShowQuit();
        }
    }

    // 由 UIStation 讀取完成後呼叫
    public void LoadPrefab(GameObject prefab)
    {
        // Parenting happens only here, so OrderIndex must be below the layer count, which is
        // GameRegistry.UI_SortOrder.Length.
        transform.SetParent(UGUI.Hierarchies[0].layers[OrderIndex].transform, false);
        _prefabObject = Instantiate(prefab, transform, false);
        _prefabObject.name = prefab.name;
        Create();
        _isReady = true;

        // 讀取期間已要求顯示
        if (gameObject.activeSelf)
        {
            OnShow();
        }
    }

    public void Show()
    {
        Show(null);
    }

    // onShown：顯示完成後呼叫 (預製物件讀取中則等到讀取完成)
    public void Show(Action onShown)
    {
        // Showing cancels any pending unload and clears the hook, so a screen hidden and reshown
        // within three seconds keeps its prefab.
        UIStation.Instance.CancelUnload(GetType());
        UpdateAutoUnload = null;
        _onShown = onShown;
        gameObject.SetActive(true);

        if (_isReady)
        {
            OnShow();
        }
        else
        {
            UIStation.Instance.LoadDependencies(GetType());
        }
    }

    void OnShow()
    {
        if (_eventHandler.OnShowForm != null)
        {
            _eventHandler.OnShowForm();
        }

        if (_onShown != null)
        {
            // The field is cleared before the call, so a callback that calls Show again can store
            // a new one without it being wiped.
            Action onShown = _onShown;
            _onShown = null;
            onShown();
        }
    }

    public void Hide()
    {
        if (!gameObject.activeSelf)
        {
            return;
        }

        gameObject.SetActive(false);
        _onShown = null;

        if (_isReady && _eventHandler.OnHideForm != null)
        {
            _eventHandler.OnHideForm();
        }

        if (AlwaysUnload)
        {
            UIStation.Instance.Unload(GetType());
        }
        else if (AutoUnload)
        {
            _hideTime = Time.realtimeSinceStartup;
            UpdateAutoUnload = DoAutoUnload;
        }
    }

    void DoAutoUnload()
    {
        // Example: hidden at realtime 10.0, polls at 11.5 and 12.9 return here, and the first poll
        // at 13.0 or later unloads.
        if (Time.realtimeSinceStartup - _hideTime < AUTO_UNLOAD_SECONDS)
        {
            return;
        }

        UpdateAutoUnload = null;
        UIStation.Instance.Unload(GetType());
    }

    // 返回鍵交給最上層顯示中的介面 (訊息對話框優先)
    void LateUpdate()
    {
        // _backKeyFrame is static, so when many controllers run LateUpdate in one frame, only the
        // first acts on Escape.
        if (!Input.GetKeyDown(KeyCode.Escape) || _backKeyFrame == Time.frameCount)
        {
            return;
        }
        _backKeyFrame = Time.frameCount;

        if (MessageDialog.OnBackPressed())
        {
            return;
        }

        GameObject[] layers = UGUI.Hierarchies[0].layers;
        // Layers and their children are both scanned from last to first, matching draw order, so
        // the first match is the top screen.
        for (int n = layers.Length - 1; n >= 0; n--)
        {
            Transform layer = layers[n].transform;
            for (int i = layer.childCount - 1; i >= 0; i--)
            {
                UIController ui = layer.GetChild(i).GetComponent<UIController>();
                if (!ui || !ui.Visible || ui.name == "CommonUI" || ui.name == "MessageUI" || ui.name == "NewMessageUI")
                {
                    continue;
                }

                // 讀取中不處理返回鍵
                if (ui.name != "LoadingUI")
                {
                    ui.OnBackPressed();
                }
                // Returning here even for LoadingUI keeps the screens beneath it from getting the
                // key.
                return;
            }
        }
    }
}
