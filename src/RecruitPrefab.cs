/*
 * Holds the recruit and scout screen references; while StartScrolling is set, Update scrolls
 * ScoutScroll sideways every frame.
 */
using UnityEngine;
using UnityEngine.UI;

/*─────┤Prefabs> 招募/星探 <├─────*/
public class RecruitPrefab : UIController
{
    // 標題列
    [Header("標題列")]
    public Text UIName;
    public GameObject A4;

    // 招募區
    [Header("招募區")]
    public LoopVerticalScrollRect ic_ScrollRect;
    public GameObject ic_ScrollItem;
    public Button Btn_GoBack;
    public Button Btn_Enlist;
    public Button Btn_Scout;
    public Text Text_Scout;

    // 星探區
    [Header("星探區")]
    public Button Btn_Stop;
    public Button Btn_Recruit;
    public Button Btn_Cancel;
    public ScrollRect ScoutScroll;
    public bool StartScrolling;
    public GameObject[] Page;

    public RecruitScoutItem[] ScoutItems;//All
    public RecruitScoutItem[] ScoutData;//Show
    private void Update()
    {
        if (StartScrolling)
        {
            // Moves 0.015 per frame, so speed follows frame rate; past 0.98 it jumps back to
            // 0.015, about 65 frames per pass.
            ScoutScroll.horizontalNormalizedPosition = ScoutScroll.horizontalNormalizedPosition + 0.015f;
            if (ScoutScroll.horizontalNormalizedPosition > 0.98f) ScoutScroll.horizontalNormalizedPosition = 0.015f;
        }
    }
}
