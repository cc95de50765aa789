/*
 * Inspector references for the picture list: return button, looping scroll, row template, empty
 * text.
 */
using UnityEngine;
using UnityEngine.UI;

public class PicturePickView : MonoBehaviour
{
    [Header("UI-標題區")]
    public Button ic_Return;

    [Header("圖片區")]
    public LoopVerticalScrollRect ic_ScrollRect;
    public GameObject ic_ScrollItem;
    public Text ic_EmptyText;
}
