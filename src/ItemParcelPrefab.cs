/*
 * Inspector references for the parcel screen's title bar, get-all button, looping list, note and
 * empty text.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemParcelPrefab : MonoBehaviour
{
    [Header("UI標題列")]
    public Button ic_GoBack;
    public Text ic_Title;

    [Header("UI構成")]
    public Button ic_GetAll;
	public LoopVerticalScrollRect ic_ScrollRect;
	public GameObject ic_ScrollItem;
    public Text ic_Note;
    public Text ic_Empty;
}
