/*
 * Shows FileUpdate's download progress or its prompt panel by polling that shared controller.
 * Create gets the controller and the FtpUpdateIC view, wires the update button to AskAction and
 * draws once. A coroutine started on enable then copies text, progress and prompt state every 0.3
 * seconds, once IsReady is true.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class FtpLoadingUI : UIController
{
    private Text _labVersion;

    private GameObject _GoAskButton;
    private Text _labAskText;

    private FileUpdate _controller;
    private FtpUpdateIC _ic;

    /// <summary>
    /// Marks a running refresh loop; OnUpdate starts a new one only while this is null.
    /// </summary>
    private IEnumerator _doRefresh;

    protected override void Create()
    {
        _controller = CommonObject<FileUpdate>.Object;
        _ic = PrefabObject.GetComponent<FtpUpdateIC>();

        _ic.GoMessage.SetActive(false);

        _ic.ic_Update.onClick.AddListener(() =>
        {
            if (_controller.AskAction != null)
                _controller.AskAction();
        });

        SetAsk();
        OnUpdate();
    }

    private void OnEnable()
    {
        _doRefresh = DoRefresh();
        StartCoroutine(_doRefresh);
    }

    private void OnDisable()
    {
        _doRefresh = null;
    }

    private IEnumerator DoRefresh()
    {
        while(IsReady == false)
            yield return null;

        while (true)
        {
            OnRefresh();
            
            yield return new WaitForSeconds(0.3f);
        }
    }

    private void SetVersion()
    {
    }

    private void SetAsk()
    {
        if (_controller.MessageData != null)
        { 
            R_Message messageData = _controller.MessageData;
            Message_01 messageIc = _ic.GoMessage.GetComponent<Message_01>();
            messageIc.ic_Title.text = messageData.Title;
            messageIc.ic_Context.text = messageData.Msg1;
            messageIc.ic_Button_1.text = messageData.Msg2;
        }

        // IsAsk switches between the prompt panel and the loading panel; the prompt's text is
        // filled only when MessageData is set.
        _ic.GoMessage.SetActive(_controller.IsAsk);
        _ic.GoLoading.SetActive(!_controller.IsAsk);
        _ic.ic_LoadingText.gameObject.SetActive(!_controller.IsAsk);
    }

    private void SetProgress(float progress)
    {
        if (_ic.ic_Persent != null)
        {
            // Progress is floored after scaling by 100, so 0.456 shows 45%, while the slider gets
            // the raw value.
            _ic.ic_Persent.text = string.Format("{0}%", Mathf.FloorToInt(progress * 100));
        }

        if (_ic.ic_Bar != null)
        {
            _ic.ic_Bar.value = progress;
        }
    }

    private void SetText(string msg)
    {
        Text label = _ic.ic_LoadingText;
        if (label != null)
        {
            label.text = msg;
            label.gameObject.SetActive(true);
        }
    }

    public void OnRefresh()
    {
        SetText(_controller.Text);
        SetProgress(_controller.Progress);
        SetVersion();
        SetAsk();
    }

    public void OnUpdate()
    {
        if (Visible == false)
            return;

        if (_doRefresh == null)
            OnEnable();
    }
}
