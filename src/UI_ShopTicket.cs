/*
 * Holds the Inspector references that ShopTicketUI fills and wires.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_ShopTicket : MonoBehaviour
{
    [Header("上UI")]
    public Text UIName;
    public Button BackBtn;
    [Header("個人資訊")]
    public Text Gold;
	public Text Diamond;
	[Header("任務UI")]
	public GameObject MControlObj;
	public LoopHorizontalScrollRect MHorizontalScrollRect;
	[Header("商城UI")]
	public GameObject DControlObj;
    public LoopVerticalScrollRect VerticalScrollRect;
    [Header("介面切換")]
    public GameObject RollObj;
    /// <summary>
    /// Hides the roll, mission and shop panels when the component wakes, before anything else shows
    /// them.
    /// </summary>
    void Awake()
    {
        RollObj.SetActive(false);
		MControlObj.SetActive (false);
		DControlObj.SetActive (false);
    }
}
