/*
 * Holds the inspector references for the search screen, which CharacterSearchUI and its cells
 * read. Whenever its RectTransform size changes, it copies the local position of ic_AdjustSize
 * into the preferred size of both page content elements. Each page then takes the size marked by
 * that transform.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterSearchUIPrefab : MonoBehaviour
{
    [Header("UI-標題區")]
    public Button ic_Return;

    [Header("分頁")]
    public ToggleGroup ic_Page;
    public Toggle ic_Page_Search;
    public Toggle ic_Page_Friend;
    public RectTransform ic_AdjustSize;
    public LayoutElement ic_Page_Search_Content;
    public LayoutElement ic_Page_Friend_Content;

    [Header("搜尋選項")]
    public ToggleGroup ic_ToggleGroup;
    public Toggle ic_Condition_AliasName;
    public Toggle ic_Condition_ID;
    public Toggle ic_Condition_Song;

    [Header("搜尋欄")]
    public InputField ic_Input;
    public Button ic_Search;

    [Header("搜尋結果")]
    public Text ic_ResultNum;
    public UnityEngine.UI.LoopVerticalScrollRect ic_ScrollRect;
    public GameObject ic_ScrollItem;
    public Text ic_EmptyText;

    [Header("Friend")]
    public Button ic_Friend_Invite;
    public Text ic_Friend_Num;
    public UnityEngine.UI.LoopVerticalScrollRect ic_Friend_ScrollRect;
    public GameObject ic_Friend_Item;
    public Text ic_Friend_EmptyText;

    private void OnRectTransformDimensionsChange()
    {
        if (!ic_AdjustSize) return;
        // x becomes the width and y the height. For example, a position of (720, 1100) makes each
        // page 720 wide and 1100 tall. Any page whose reference is unset is skipped.
        var localPosition = ic_AdjustSize.localPosition;
        if (ic_Page_Search_Content)
        {
            ic_Page_Search_Content.preferredWidth = localPosition.x;
            ic_Page_Search_Content.preferredHeight = localPosition.y;
        }
        if (ic_Page_Friend_Content)
        {
            ic_Page_Friend_Content.preferredWidth = localPosition.x;
            ic_Page_Friend_Content.preferredHeight = localPosition.y;
        }
    }
}
