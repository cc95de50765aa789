/*
 * Holds the inspector-assigned references for the character screen, grouped by header, which
 * CharacterUI reads in Create and its UpdateUI methods.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterUIPrefab : MonoBehaviour
{
    [Header("標題列")]
    public Text ic_Title;
    public Button ic_GoBack;
    public Button ic_Menu;

    [Header("頭圖區")]
    public RawImage ic_Head;
    public Button ic_Share;
    public Text ShareTxt;
    public Button ic_Trace;
    public Button ic_DollUI;
    public Image ic_DollImage;
    /// <summary>
    /// Its OnCompleted callback is reassigned by CharacterUI on each redraw.
    /// </summary>
    public PrefabSlot ic_DollEffectSlot;
    public Text ic_Trace_Text;
    public Sprite ic_Trace_Image_Off;
    public Sprite ic_Trace_Image_On;

    [Header("基本資料-未編輯")]
    public GameObject ic_UnEdited;
    public Button ic_UnEdited_Button;
    public Image ic_UnEdited_IsApplied;
    public Text ic_UnEdited_AliasName;
    public Text ic_UnEdited_Message;

    [Header("基本資料-已編輯")]
    public GameObject ic_Edited;
    public Button ic_Edited_Button;
    public Image ic_Edited_IsApplied;
    public Text ic_AliasName;
    public Image ic_Gender_Girl;
    public Image ic_Gender_Boy;
    public Text ic_Area;
    public Text ic_Age;
    public Text ic_Star;
    public Text ic_ID;

    [Header("成就")]
    public Text ic_Charms;
    public Text ic_LoginNum;
    public Text ic_Fans;
    public Button ic_Fans_Button;
    public Text ic_Tracks;
    public Button ic_Tracks_Button;

    public Image ic_MeiliBar;
    public RectTransform ic_MeiliLv;
    public Image ic_MeiliStar1;
    public Image ic_MeiliStar2;
    public Image ic_MeiliStar3;
    public Text ic_MeiliNeed;
    /// <summary>
    /// Both are properties rather than fields, so Unity does not serialize them; CharacterUI fills
    /// them at runtime from ic_MeiliLv and ic_MeiliStar1.
    /// </summary>
    public Vector2 ic_MeiliLvInitPosition { get; set; }
    public Sprite ic_MeiliStar { get; set; }

    [Header("魅力的光影")]
    public GameObject EU_006_MeiliStar1_Upgrade;
    public GameObject EU_006_MeiliStar2_Upgrade;
    public GameObject EU_006_MeiliStar3_Upgrade;
    public GameObject EU_004_MeiliLv_Upgrade;
    public GameObject EU_005_MeiliLv_Normal;

    [Header("禮物")]
    public Text ic_Gifts;
    public Button ic_Gifts_Button;

    [Header("其他功能按鈕")]
    public Button ic_Album;
    public Button ic_Stage;

    [Header("收禮")]
    public GameObject GiftObj;
    public Image GiftPic;

    [Header("選單")]
    public GameObject[] ic_MenuGroup = new GameObject[2];
    public Button[] ic_MenuItem = new Button[6];
}
