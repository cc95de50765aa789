using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the gift box screen components; GiftBoxUI reads them at Create.
/// </summary>
public class GiftBoxView : MonoBehaviour {

	#region Static Parameter
	#endregion

	[Header("標題列")]
	public Text ic_UI_Label;			/// <summary> (for child) 標題文字 </summary>
	public Button ic_GoBack;			/// <summary> (for child) 返回按鈕 </summary>

	[Header("禮物累計數量")]
	public Text ic_Gifts;

	[Header("禮物區")]
	public LoopScrollRect ic_ScrollRect;
	public GameObject ic_ScrollItem;
	public Text ic_EmptyText;
	public GameObject ic_Loading;
}
