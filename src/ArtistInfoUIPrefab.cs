/*
 * Unity component holding the inspector-wired widgets of the artist detail panel, grouped under
 * headers for identity, worth and evolution, level and experience, attributes, statuses and bottom
 * buttons. SetData fills the panel from an ArtistInfo: the class icon, doll, alias and worth come
 * from the record, one evolution picture is shown according to WorthLv, and the attribute, graph,
 * status and expiry fields receive fixed values. The nested AttributeText and StatusText classes
 * are serializable so their Text references can be set in the inspector.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArtistInfoUIPrefab : MonoBehaviour
{
    [Header("UI")]
    public Text ic_UI_Title;

    [Header("公仔")]
    public Image ic_Class;
    public Image ic_Doll;
    public InputField ic_AliasName;
    public Button ic_SetAliasName;

    [Header("身價+進化")]
    public Text ic_Worth;
    public Image ic_Evolve1_Pic;
    public Text ic_Evolve1_Val;
    public Image ic_Evolve2_Pic;
    public Text ic_Evolve2_Val;
    public Image ic_Evolve3_Pic;
    public Text ic_Evolve3_Val;
    public Text ic_Worth_DifferenceValue;
    public Button ic_Evolve;

    [Header("等級+經驗")]
    public Text ic_Lv;
    public Image ic_ExpBar;
    public Text ic_Exp;
    public Button ic_Speed;

    [Header("屬性數值(L)")]
    public AttributeText ic_Attribute1;//感性
    public AttributeText ic_Attribute2;//理性
    public AttributeText ic_Attribute3;//安定
    public AttributeText ic_Attribute4;//冒險
    public AttributeText ic_Attribute5;//泛用

    public AttributeValueGraphic ic_ValueGraph_01;
    public AttributeValueGraphic ic_ValueGraph_02;

    [Header("狀態數值(R)")]
    public StatusText ic_Status1;//疲勞
    public StatusText ic_Status2;//信任
    public StatusText ic_Status3;//熱情
    public StatusText ic_Status4;

    [Header("下方-按鈕功能")]
    public Button ic_Terminate;
    public Button ic_Train;
    public Button ic_TakeNotice;
    public Button ic_Recruit;

    public Text ic_ExpireTime;

    /// <summary>
    /// 職位
    /// </summary>
    private string[] ICON_CLASS = new string[5] { "com_class_01", "com_class_02", "com_class_03", "com_class_04", "com_class_05" };

    public void SetData(ArtistInfo data)
    {
        // ClassLv indexes the five-entry ICON_CLASS table, so ClassLv 2 loads com_class_03 and any
        // value of 5 or more throws IndexOutOfRangeException.
        ic_Class.LoadSprite(ICON_CLASS[data.ClassLv]);
        ic_Doll.LoadDoll(data.DollID);
        ic_AliasName.text = data.AliasName;

        ic_Worth.text = data.Worth.ToString();

        // Each evolution picture is shown only when WorthLv equals its number, so WorthLv 0 or
        // above 3 hides all three, while the value texts are always 1, 2 and 3.
        ic_Evolve1_Pic.gameObject.SetActive(data.WorthLv == 1);
        ic_Evolve1_Val.text = "1";
        ic_Evolve2_Pic.gameObject.SetActive(data.WorthLv == 2);
        ic_Evolve2_Val.text = "2";
        ic_Evolve3_Pic.gameObject.SetActive(data.WorthLv == 3);
        ic_Evolve3_Val.text = "3";

        //屬性數值(L)
        ic_Attribute1.BasicValue.text = "0";
        ic_Attribute1.GrowValue.text = "0";
        ic_Attribute2.BasicValue.text = "0";
        ic_Attribute2.GrowValue.text = "0";
        ic_Attribute3.BasicValue.text = "0";
        ic_Attribute3.GrowValue.text = "0";
        ic_Attribute4.BasicValue.text = "0";
        ic_Attribute4.GrowValue.text = "0";
        // Writing indexes 0 to 4 requires values to hold at least five entries, one per attribute.
        ic_ValueGraph_01.values[0] = 1;
        ic_ValueGraph_01.values[1] = 1;
        ic_ValueGraph_01.values[2] = 1;
        ic_ValueGraph_01.values[3] = 1;
        ic_ValueGraph_01.values[4] = 1;
        //預設為1（成長基本值）
        //（公仔資料庫）

        ic_ValueGraph_02.values[0] = 0.3f;
        ic_ValueGraph_02.values[1] = 0.3f;
        ic_ValueGraph_02.values[2] = 0.3f;
        ic_ValueGraph_02.values[3] = 0.3f;
        ic_ValueGraph_02.values[4] = 0.3f;

        //狀態數值(R)
        ic_Status1.Value.text = "0";
        ic_Status2.Value.text = "0";
        ic_Status3.Value.text = "0";
        ic_Status4.Value.text = "0";
        ic_ExpireTime.text = "合約到期100個月";
    }


    /// <summary>
    /// Serializable so the inspector can assign a label plus basic and growth value texts for each
    /// attribute row.
    /// </summary>
    [System.Serializable]
    public class AttributeText
    {
        public Text Label;
        public Text BasicValue;
        public Text GrowValue;
    }

    [System.Serializable]
    public class StatusText
    {
        public Text Label;
        public Text Value;
    }
}
