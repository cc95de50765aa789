/*
 * Bulletin screen view: Awake sets the localized title and sizes the scroll list to MapManager's
 * bulletin count, and OpenUI stores the index and shows BulletinUI, fetching it only once.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Bulletin : MonoBehaviour
{
    [Header("上UI")]
    public Text UIName;
    public Button BackBtn;

    public LoopVerticalScrollRect VScroll;

    const ushort STRING_381 = 381; // 上UI 文字

    private BulletinUI _UI;
    public int Index = 0;

    void Awake()
    {
        UIName.text = R_String.Get(STRING_381);
        VScroll.totalCount = MapManager.Instance.BulletinNum;
    }

    public void OpenUI(int idx = 0)
    {
        Index = idx;

        if (!_UI)
        {
            _UI = UIStation.Class<BulletinUI>();
        }
        _UI.Show();
    }
}
