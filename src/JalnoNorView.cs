/*
 * Holds the star point screen's back button and its two value labels.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 星點畫面物件
/// </summary>
public class JalnoNorView : MonoBehaviour
{
    public Button BackBtn;
    public Text StarPoint;
    public Text StarBankNote;
}
