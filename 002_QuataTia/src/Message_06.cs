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
        StartCoroutine(ProcessDialog());
    }

    private IEnumerator ProcessDialog()
    {
        // Stays up for three seconds and then hides, which lets the waiting queue move on.
        yield return new WaitForSeconds(3f);
        gameObject.SetActive(false);
    }
}
