/*
 * Hands the message view to MessageDialog when the UI is created, and runs the marquee on that
 * view.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessageUI : UIController
{

    private GameObject _show;
    private Image _mask_back;
    private Marquee _marquee;


    protected override void Create()
    {
        Transform child = PrefabObject.transform;
        MessageDialog.UI = child.GetComponent<UI_Message>();
        MessageDialog.UI.ic_Marquee.SetActive(true);
        // Enables the marquee object and attaches a new Marquee component to it at creation.
        _marquee = MessageDialog.UI.ic_Marquee.AddComponent<Marquee>();
    }

    public void DoMarquee(string message)
    {
        if (_marquee)
        {
            _marquee.Run(message);
        }
    }

}
