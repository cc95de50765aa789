/*
 * Holds Inspector references for a card game screen. These cover the card template and its
 * duplicates, a play view with countdown and bingo texts, a score board with labels and two
 * buttons, and a diamond shop panel. The class has no methods.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_CardGamePanel : MonoBehaviour
{
    [Header("卡面模組")]
    public GameObject originImage;
    public GameObject gamePalel;
    public GameObject scorePanel;
    public GameObject[] duplicateObject;

    [Header("翻牌界面")]
    public AudioPlay BackGroundMusic;
    public GameObject FinalComeDownEffect;
    public Text countDownTime;
    public Text countBingo;
    public Text CA2;
    /// <summary>
    /// Channels are written as 0–255 values divided by 255, because Color takes floats from 0 to 1;
    /// for example, 240/255 ≈ 0.94.
    /// </summary>
    public Color normalTimeColor = new Color(255.0f / 255.0f, 240.0f / 255.0f, 150.0f / 255.0f);
    /// <summary>
    /// With 246/255 ≈ 0.96 red and 12/255 ≈ 0.05 for green and blue, this is a strong red.
    /// </summary>
    public Color fifteenSecondColor = new Color(246.0f / 255.0f, 12.0f / 255.0f, 12.0f / 255.0f);

    [Header("結算畫面")]
    public GameObject ScoreBlackBoard;

    [Header("本次挑戰成績")]
    public Text DA2;

    [Header("關主圖")]
    public Image DA3;

    [Header("結算評語")]
    public Text DA4;

    [Header("總BINGO")]
    public Text DA5;

    [Header("Rank")]
    public Text DA6;

    [Header("上一頁")]
    public Text DA7;

    [Header("再來一場")]
    public Text DA8;
    public Button DA7_button;
    public Button DA8_button;

    [Header("購買介面")]
    public GameObject ShopBuyDiamond;
}
