/*
 * Settings panel on the match screen; SetInit wires its leave button to play the click sound and
 * close the match UI.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 比賽畫面的設定面板
/// </summary>
public class MatchSettingPrefab : MonoBehaviour
{
    public Button LeaveBtn;     //離開比賽

    public void SetInit()
    {
        LeaveBtn.onClick.AddListener(() =>
        {
            AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
            MatchManager.Instance.CloseMatchUI();
        });
    }
}
