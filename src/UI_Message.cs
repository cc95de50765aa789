/*
 * Holds the dialog prefabs and their parent layers. SetDialog turns a dialog's kind into a prefab
 * index and its layer into a parent, reuses one clone per kind, and activates it. It then lets the
 * clone's own IMessageDialog fill it and records the clone as activeObject, whose activeSelf
 * MessageDialog polls to know when a dialog is finished.
 */
using UnityEngine;

/// <summary>
/// 訊息管理介面集合
/// </summary>
public class UI_Message : MonoBehaviour, IMessageDialog
{

    [Header("UI")]
    public GameObject Message_01;           // UI: 一般
    public GameObject Message_02;           // UI: 取消/確認
    public GameObject Message_03;           // UI: 浮文
    public GameObject Message_04;           // UI: Mini機台數量
    public GameObject Message_05;           // UI: 效能切換
    public GameObject Message_06;           // UI: 巨獎金額板
    public GameObject Message_07;           // UI: 效能切換1

    [Header("UI 所在階層")]
    public Transform Message_01_Layer;      // 階層: 一般
    public Transform Message_02_Layer;      // 階層: 取消/確認
    public Transform Message_03_Layer;      // 階層: 浮文
    public Transform Message_04_Layer;      // 階層: Mini機台數量
    public Transform Message_05_Layer;      // 階層: 效能切換
    public Transform Message_06_Layer;      // 階層: 巨獎金額板 
    public Transform Message_07_Layer;      // 階層: 效能切換1


    [Header("UI 遮蔽畫面")]
    public UnityEngine.UI.Image ic_MaskBack;

    [Header("跑馬燈")]
    public GameObject ic_Marquee;
    public GameObject ic_MarqueeText;


    /// <summary>
    /// The last clone shown. MessageDialog's coroutines read it right after SetDialog and wait
    /// until it is inactive.
    /// </summary>
    public GameObject activeObject { get; private set; }

    /// <summary>
    /// Indexed by kind and by layer. Only slots 0 to 7 are filled in Awake, so slots 8 and 9 stay
    /// null.
    /// </summary>
    private GameObject[] _prefabs = new GameObject[10];
    private GameObject[] _clonePrefabs = new GameObject[10];
    private Transform[] _layerForms = new Transform[10];

    void Awake()
    {
        // Slots 0 and 1 both map to Message_01, so kind and layer 0 show the general dialog on its
        // layer.
        _prefabs[0] = Message_01;
        _prefabs[1] = Message_01;
        _prefabs[2] = Message_02;
        _prefabs[3] = Message_03;
        _prefabs[4] = Message_04;
        _prefabs[5] = Message_05;
        _prefabs[6] = Message_06;
        _prefabs[7] = Message_07;

        _layerForms[0] = Message_01_Layer;
        _layerForms[1] = Message_01_Layer;
        _layerForms[2] = Message_02_Layer;
        _layerForms[3] = Message_03_Layer;
        _layerForms[4] = Message_04_Layer;
        _layerForms[5] = Message_05_Layer;
        _layerForms[6] = Message_06_Layer;
        _layerForms[7] = Message_07_Layer;

        // Hides the scene templates so that only the clones appear.
        for (int i = 0; i < _prefabs.Length; i++)
        {
            if (_prefabs[i])
            {
                _prefabs[i].SetActive(false);
            }
        }

        // The mask starts off and is enabled by MessageDialog while a dialog is up.
        ic_MaskBack.enabled = false;
    }

    private GameObject GetCloneObject(byte kind, int layer)
    {
        GameObject prefab = _prefabs[kind];
        Transform parent = _layerForms[layer];

        // One clone per kind, created on first use. A later dialog of the same kind reuses and
        // overwrites it.
        GameObject clone = _clonePrefabs[kind];
        if (!clone)
        {
            prefab = _prefabs[kind];
            clone = Instantiate(prefab);
            clone.SetActive(false);
            _clonePrefabs[kind] = clone;
        }
        // Re-parented on every call because the layer is chosen independently of the kind.
        clone.transform.SetParent(parent);
        // SetParent keeps world placement, so the local transform and RectTransform sizing are
        // copied back from the template.
        clone.transform.localPosition = prefab.transform.localPosition;
        clone.transform.localEulerAngles = prefab.transform.localEulerAngles;
        clone.transform.localScale = prefab.transform.localScale;
        // The last sibling draws on top within its layer.
        clone.transform.SetAsLastSibling();

        RectTransform prefabFormRT = prefab.GetComponent<RectTransform>();
        RectTransform cloneRT = clone.GetComponent<RectTransform>();
        if (prefabFormRT && cloneRT)
        {
            cloneRT.anchorMin = prefabFormRT.anchorMin;
            cloneRT.anchorMax = prefabFormRT.anchorMax;
            cloneRT.sizeDelta = prefabFormRT.sizeDelta;
        }
        return clone;
    }

    public void SetDialog(MessageDialog dialog)
    {
        R_Message data = dialog.Data;
        GameObject clone = GetCloneObject((byte)dialog.UIKind, dialog.Layer);
        IMessageDialog msgDialog = clone.GetComponent<IMessageDialog>();
        // Activated before the view's SetDialog, since Message_03 and Message_06 start coroutines
        // there, which Unity does not allow on an inactive object.
        clone.SetActive(true);
        msgDialog.SetDialog(dialog);
        activeObject = clone;
    }

}                                                           // End class UI_Message
