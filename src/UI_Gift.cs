/*
 * Holds the gift screen's references for GiftUI, such as the currency texts, the scroll list and
 * the back button. Awake hides the m_GiftItem object when it is assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Gift : MonoBehaviour
{
    [Header("人物資訊")]
    public Text Gold;
    public Text Diamond;
    public Text Title;

    [Header("禮物")]
    public GameObject m_GiftItem;
    public LoopHorizontalScrollRect HorizontalScrollRect;

    [Header("控制")]
    public Button Btn;
    public GameObject Target;

    private void Awake()
    {
        if (m_GiftItem != null)
            m_GiftItem.SetActive(false);
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
