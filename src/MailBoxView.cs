/*
 * Holds the mail screen's controls; the dropdown value is the index into the player's mail list.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 信箱畫面物件：下拉選單選信，下方顯示該信
/// </summary>
public class MailBoxView : MonoBehaviour
{
    public Button BackBtn;
    public Dropdown ic_Mail;
    public Text ic_Subject;
    public Text ic_Time;
    public Text ic_Content;
    public Button ic_GetBonus;
    public Button ic_Contact;
}
