using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Message_06 : MonoBehaviour, IMessageDialog
{
    public Image MsakImage;
    public Image FrameImage;
    public Text context;

    public void SetDialog(MessageDialog dialog)
    {
        context.text = dialog.Content;
        StartCoroutine(ProcessDialog(dialog));
    }

    private IEnumerator ProcessDialog(MessageDialog dialog)
    {
        // Stays up for three seconds and then hides, which lets the waiting queue move on, and runs
        // the dialog's command (the reconnect) unless it was dismissed before.
        yield return new WaitForSeconds(3f);
        gameObject.SetActive(false);
        if (dialog.Commands[0] != null)
        {
            dialog.Commands[0]();
        }
    }
}
