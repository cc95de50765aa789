/*
 * Float text view. It sets the text, then a coroutine slides the frame upward while fading the
 * text, and hides the object at the end, which releases MessageDialog's float text queue.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class Message_03 : MonoBehaviour, IMessageDialog
{
    private const float DELAY_SHOW_TIME = 1f;
    private const float APHLA_TIME = 1.5f;

    public GameObject ic_Frame;
    public Text ic_Context;

    private float m_Timer = 0;



    public void SetDialog(MessageDialog dialog)
    {
        ic_Context.text = dialog.Content;
        StartCoroutine(ProcessDialog());
    }

    private System.Collections.IEnumerator ProcessDialog()
    {
        RectTransform frame_rt = ic_Frame.GetComponent<RectTransform>();

        // The clone is reused, so both the color alpha and the renderer alpha left faded by the
        // last run are reset.
        SetAlpha(1);
        ic_Context.canvasRenderer.SetAlpha(1f);
        Vector2 frame_pos = Vector2.zero;
        frame_rt.anchoredPosition = frame_pos;
        ic_Frame.transform.localPosition = Vector3.zero;
        float time = 0f;
        while (time <= 0.75f)
        {
            yield return null;
            time += Time.deltaTime;
            // Rises about 157.67 units per second, for example about 118 units at 0.75 seconds.
            frame_pos.y = time * 157.66667f;
            frame_rt.anchoredPosition = frame_pos;
        }

        // Fades to 0.25 over 0.75 seconds, ignoring the time scale.
        ic_Context.CrossFadeAlpha(0.25f, 0.75f, true);
        // Keeps rising until 1.5 seconds in total, which ends at roughly 236.5 units.
        while (time <= APHLA_TIME)
        {
            yield return null;
            time += Time.deltaTime;
            frame_pos.y = time * 157.66667f;
            frame_rt.anchoredPosition = frame_pos;
        }
        gameObject.SetActive(false);
    }

    private void SetAlpha(float alpha)
    {
        Color DialogColor = ic_Context.color;
        DialogColor.a = alpha;
        ic_Context.color = DialogColor;
    }
}
