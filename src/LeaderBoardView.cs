/*
 * Holds the screen's inspector references that LeaderBoardUI reads and wires. Awake hides the grid
 * object so the screen opens in table layout.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeaderBoardView : MonoBehaviour
{
	[Header("UI")]
	public Button BackBtn;
	public Text UI_Title;
	public GameObject TitleObj;
	public GameObject MyRankObj;
	public Text MyRank;
	[Header("拖曳屬性")]
	public LoopVerticalScrollRect VerticalScroll;
	public GameObject VerticalScrollObj;
	public GameObject VerticalScrollContent;
	public GameObject GridObj;
	public ToggleSwitch[] m_Button = new ToggleSwitch[2];
	public Button[] ClassButton = new Button[4];
	public Text[] ClassButtonText = new Text[4];

    void Awake()
    {
        GridObj.SetActive(false);
    }
}
