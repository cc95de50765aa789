using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the fans screen components; FansListUI reads them at Create.
/// </summary>
public class FansListPrefab : MonoBehaviour {

	#region Static Parameter
	#endregion

	[Header("標題列")]
	public Text ic_UI_Label;			/// <summary> (for child) 標題文字 </summary>
	public Button ic_GoBack;			/// <summary> (for child) 返回按鈕 </summary>

	[Header("粉絲區")]
	public Text ic_ListCount;			/// <summary> (for child) 數量文字 </summary>
	/// <summary>
	/// Cells are reused as the list scrolls; each gets a new index through ScrollCellIndex.
	/// </summary>
	public LoopVerticalScrollRect ic_ScrollRect;
	public GameObject ic_ScrollItem;
	public Text ic_EmptyText;

}
