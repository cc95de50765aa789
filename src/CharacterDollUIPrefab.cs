/*
 * Holds the serialized parts of the doll page and fills them from an R_Doll row. The controller
 * calls setData, setSelectButton and setPromptPrize. When Unity reports a size change on this
 * rect, both page layouts are sized from ic_AdjustSize and OnToggleDimensionsChange is raised so
 * the controller can re-align the content.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// 個性公仔的UI
/// </summary>
public class CharacterDollUIPrefab : UIController
{
    [Header("UI框架")]
    public Button ic_GoBack;

    [Header("包裹")]
    public ItemParcelButtonPrefab ic_ParcelButton;

    [Header("我的公仔")]
    public Text ic_ID;
    public Image ic_Style;
    public Text ic_Caption;
    public Text ic_Name;
    public Text ic_Description;
    public Image ic_Image;
    public PrefabSlot ic_EffectSolt;

    public Button ic_SetSelect;
    public Text ic_SetSelect_Text;

    [Header("分頁")]
    public ToggleGroup ic_Page;
    public Toggle ic_Page_Shape;
    public Toggle ic_Page_Daogi;

	public RectTransform ic_AdjustSize;
	
    public LayoutElement ic_PageContent_Doll;
	public LayoutElement ic_PageContent_Daogi;

    public LoopVerticalScrollRect ic_ScrollRect;
    public GameObject ic_ScrollItem;

    [Header("提示")]
    public Text ic_PromptPrize;

    /// <summary>
    /// Set by CharacterDollUI, and raised after each resize so the content scroll position matches
    /// the new page width.
    /// </summary>
    public System.Action OnToggleDimensionsChange;

    private void OnRectTransformDimensionsChange()
	{
        // ic_AdjustSize's local position is used as a size here: its x and y become the preferred
        // width and height of each page. Any layout element that is not assigned is skipped.
        if (!ic_AdjustSize) return;

        Vector3 v = ic_AdjustSize.localPosition;

        if (ic_PageContent_Doll)
        {
            ic_PageContent_Doll.preferredWidth = v.x;
            ic_PageContent_Doll.preferredHeight = v.y;
        }
        
        if (ic_PageContent_Daogi)
        {
            ic_PageContent_Daogi.preferredWidth = v.x;
            ic_PageContent_Daogi.preferredHeight = v.y;
        }

        if (OnToggleDimensionsChange != null)
            OnToggleDimensionsChange();
    }

    //! 資料
    public void setData(R_Doll data)
    {
        // Every part of the panel, including the effect slot, is reloaded from one row.
        setID(data.ID);
        setStyle(data.Style_SpriteName);
        setCaption(data.Caption);
        setName(data.Name);
        setDescription(data.Description);
        setImage(data.SpriteName);
        ic_EffectSolt.LoadParticle(data.EffectID);
    }
    //! 編號
    public void setID(UInt16 dollID)
    {
        // An ID of 12, for example, shows as "NO.12".
        ic_ID.text = string.Format("NO.{0}", dollID);
    }
    //! 類型圖片
    public void setStyle(string spriteName)
    {
        ic_Style.LoadSprite(spriteName);
    }
    //! 稱號
    public void setCaption(string text)
    {
        ic_Caption.text = text;
    }
    //! 名稱
    public void setName(string text)
    {
        ic_Name.text = text;
    }
    //! 介紹文字
    public void setDescription(string text)
    {
        ic_Description.text = text;
    }
    //! 圖片
    public void setImage(string spriteName)
    {
        ic_Image.LoadSprite(spriteName);
    }

    //! 選擇按鈕狀態
    public void setSelectButton(bool isUsed)
    {
        // A doll already in use cannot be set again, so the button is disabled and shows string
        // 556 instead of 552.
        ic_SetSelect.interactable = !isUsed;
        ic_SetSelect_Text.text = isUsed ? R_String.Get(556) : R_String.Get(552);        // 顯示已設置 : 設置
    }

    //! 公仔蒐集提示
    public void setPromptPrize(int remainNum, R_DollAchieve data)
    {
        // A negative remainder clears the prompt. Otherwise string 553 is formatted with the
        // remainder, the prize and the prize count.
        if (remainNum < 0)
            ic_PromptPrize.text = string.Empty;
        else
            ic_PromptPrize.text = string.Format(R_String.Get(553), remainNum, data.Prize.ToString(), data.PrizeNum);
    }
}
