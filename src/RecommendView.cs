/*
 * Holds inspector-assigned references for the recommendation screen: back button, title, looping
 * vertical list and default head icons. MoreObj and G03 are hidden when it wakes.
 */
using UnityEngine;
using UnityEngine.UI;

public class RecommendView : MonoBehaviour {

    [Header("UI")]
    public Button BackBtn;
    public Text UI_Title;
    public GameObject MoreObj;
    public LoopVerticalScrollRect VerticalScrollRect;
    public GameObject G03;

    [Header("DefaultIcon")]
    public RawImage[] HeadIcon = new RawImage[10];

    private bool isOpen = false;

    void Awake()
    {
        MoreObj.SetActive(false);
        G03.SetActive(false);
    }
}
