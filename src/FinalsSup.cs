/*
 * Sets up the support panel's text and speed toggles, then hides the panel. The x10 toggle drives
 * FinalsControl's SupRapid flag, and the support cost is recalculated after each change.
 */
using UnityEngine;
using UnityEngine.UI;

public class FinalsSup : MonoBehaviour
{
	public LoopVerticalScrollRect ic_ScrollRect;

	public GameObject ic_ScrollItem;

	public Text ic_rule;

	public ToggleGroup  ic_ToggleGroup;
	public Toggle ic_Page_Speed_x1;
	public Toggle ic_Page_Speed_x10;

	public GameObject eu_063;

    public Text[] ic_SupHelpText = new Text[2];
    public Image[] ic_SupHelpImage = new Image[2];
    public Text[] ic_Speed_x1 = new Text[2];
    public Text[] ic_Speed_x10 = new Text[2];

    public Image[] Icon = new Image[4];
    public Text[] Cost = new Text[4];

	public void Init()
	{
		ic_rule.text = R_String.Get(882);
        ic_SupHelpText[0].text = R_String.Get(846);
        ic_SupHelpText[1].text = R_String.Get(852);
        ic_SupHelpImage[0].gameObject.SetActive(true);
        ic_SupHelpImage[1].gameObject.SetActive(false);
        
        ic_ToggleGroup.SetAllTogglesOff();
        ic_Page_Speed_x1.isOn = false;
        // The listener is added after this assignment, so setting the state here does not fire
        // SwapToggle.
        ic_Page_Speed_x10.isOn = true;
        ic_Page_Speed_x10.onValueChanged.AddListener((bool isOn)=>{ SwapToggle(isOn); });
        // The default is applied by this explicit call, which sets rapid mode and its cost once at
        // startup.
        SwapToggle(true);
        //close gameobj
        this.gameObject.SetActive(false);
	}

    /// <summary>
    /// Only the x10 toggle is observed, so its off state selects the non-rapid mode. The flag is
    /// written before SetSupCost so the cost uses the new mode.
    /// </summary>
    void SwapToggle(bool isOn)
    {
        FinalsControl.Instance.SupRapid = isOn;
        CommonObject<FinalsControl>.Object.SetSupCost();
    }
}
