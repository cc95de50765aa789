using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 各樓層物件.
/// </summary>
public class BuildFloor : MonoBehaviour 
{
	[Header("UI 控制")]
	public GameObject 		SkyObj;
	public GameObject 		SkyEff;
	public GameObject		Penthouse;
	public GameObject		TopEff;
	public GameObject		FloorObj;
	
	public LayoutElement	Layout;
	[Header("樓層物件")]
	public RawImage 		FloorBack;
	public RawImage 		Elevator;
	public Text				FloorName;
	public Text				FlorEffect;
	
	public GameObject		Product;
	public Image			PItem;
	public Text				PValue;

	public Button			FSetting;
	public GameObject   	FEvent;

	//---------------------------
	/// <summary>
	/// 顯示設定.
	/// </summary>
	/// <param name="floor">Floor.</param>
	public void Init( int floor )
	{
		// Floors 0 and 1 show sky, floor 2 shows the penthouse, and all other floors are normal
		// floors at 240 height.
		if( floor <2)
		{
			SkyObj.SetActive(true);
			SkyEff.SetActive(true);
			Penthouse.SetActive(false);
			TopEff.SetActive(false);
			FloorObj.SetActive(false);
			Layout.preferredHeight = 200f;
		}
		else if ( floor == 2)
		{
			// Like the other branches, this one sets every visual explicitly, so a reused
			// cell does not keep the state it had before.
			SkyObj.SetActive(false);
			SkyEff.SetActive(false);
			Penthouse.SetActive(true);
			TopEff.SetActive(true);
			FloorObj.SetActive(false);
			Layout.preferredHeight = 200f;
		}
		else
		{
			SkyObj.SetActive(false);
			SkyEff.SetActive(false);
			Penthouse.SetActive(false);
			TopEff.SetActive(false);
			FloorObj.SetActive(true);
			Layout.preferredHeight = 240f;
		}
	}

}
