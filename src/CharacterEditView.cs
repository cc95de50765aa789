/*
 * Holds the inspector-set widgets of a character profile edit screen: back and save buttons, a
 * head picture and its picker, name, phone and verification text, nickname, gender toggles, area
 * and birth date dropdowns with caption texts, and an introduction field. It has no logic of its
 * own.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterEditView : MonoBehaviour
{
    [Header("A01.標題")]
    public Button ic_GoBack;
    [Header("A02.頭圖")]
    public Button ic_SelectPicture;
    public RawImage ic_Head;

    [Header("A03.姓名+手機號碼")]
    public Button ic_VerifyPhone;
    public Text ic_TrueName;
    public Text ic_PhoneNumber;
    public Text ic_Message;

    [Header("A03.暱稱")]
    public InputField ic_AliasName;

    [Header("A03.性別")]
    public Toggle ic_Gender_Girl;
    public Toggle ic_Gender_Boy;

    [Header("A03.地區")]
    public Dropdown ic_Area;
    public Text ic_Area_Text;

    [Header("A03.生日")]
    public Dropdown ic_BirthYear;
    public Text ic_BirthYear_Text;
    public Dropdown ic_BirthMonth;
    public Text ic_BirthMonth_Text;
    public Dropdown ic_BirthDay;
    public Text ic_BirthDay_Text;

    [Header("A03.自我介紹")]
    public InputField ic_Introduction;

    [Header("A04.存檔")]
    public Button ic_Save;
}
