/*
 * Fills the rating-rank panel with localized labels and one row per R_LIVEname table entry, wires
 * the close button, and leaves the panel hidden. Init must run before the panel is shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class FinalsRatingRankView : MonoBehaviour
{
	public Button ic_Close;
	public Text ic_Title;
	public Text ic_RatingRank;
	public Text ic_StarsNum;
	public Text ic_prize;
	public Text ic_Rule;

    public GameObject[] ic_LevelObj = new GameObject[5];
    
    public Image[] ic_StringA = new Image[5];
    public Text[] ic_StringB = new Text[5];
    public Text[] ic_StringC = new Text[5];

    public Text String_922;
    public Text String_923;

	public void Init()
	{
		ic_Title.text = R_String.Get(857);
		ic_RatingRank.text = R_String.Get(858);
		ic_StarsNum.text = R_String.Get(859);
		ic_prize.text = R_String.Get(860);
		ic_Rule.text = R_String.Get(855);
		String_922.text = R_String.Get(922);
		String_923.text = R_String.Get(923);

		ic_Close.onClick.AddListener(GoBack);

		//close all level
		for(int i =0 ; i < 5; i++)
		{
			// Every slot is hidden first, so slots past the table's row count stay hidden.
			ic_LevelObj[i].SetActive(false);
		}

		//Setting data
		for(int i =0 ; i < TableData.GetList<R_LIVEname>().Count; i++)
		{
			ic_LevelObj[i].SetActive(true);
			ic_StringA[i].LoadSprite(TableData.GetList<R_LIVEname>()[i].StringA);
			ic_StringB[i].text = TableData.GetList<R_LIVEname>()[i].StringB;
			ic_StringC[i].text = TableData.GetList<R_LIVEname>()[i].StringC;
		}
		
		//close gameobj
		this.gameObject.SetActive(false);
	}

	
	//Go back
	public void GoBack()
	{
		this.gameObject.SetActive(false);
	}
}
