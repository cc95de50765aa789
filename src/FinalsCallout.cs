/*
 * Invitation panel for a finals video call. InitCallOut wires the accept and refuse buttons and
 * hides the panel. Receive_AskCallOut puts the token in the title and re-enables the accept
 * button. Accept sends result 1 and keeps the panel open. Refuse sends result 0 and closes the
 * panel.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 決賽視訊通話邀請
/// </summary>
public class FinalsCallout : MonoBehaviour
{
    public Text ic_Title;
    public Button ic_Accept;
    public Button ic_Refuse;

    /// <summary>
    /// Call this only once, because each call adds another listener to both buttons and every click
    /// would then send the result more than once.
    /// </summary>
    public void InitCallOut()
    {
        ic_Accept.onClick.AddListener(() =>
        {
            AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
            // Hiding accept blocks a second accept reply, while the panel stays open until
            // CloseCallOut runs.
            ic_Accept.gameObject.SetActive(false);
            PlayerControl.CurrentControl.Send_Ask_VideoResult(1);
        });
        ic_Refuse.onClick.AddListener(() =>
        {
            AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
            PlayerControl.CurrentControl.Send_Ask_VideoResult(0);
            CloseCallOut();
        });
        gameObject.SetActive(false);
    }

    public void Receive_AskCallOut(string ip, string token)
    {
        // This method does not activate the panel's game object; it only sets the title and makes
        // accept clickable again.
        ic_Title.text = token;
        ic_Accept.gameObject.SetActive(true);
    }

    public void CloseCallOut()
    {
        gameObject.SetActive(false);
    }
}
