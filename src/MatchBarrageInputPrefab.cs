/*
 * Chat input panel for sending barrage messages. SetInit wires the controls and must run before
 * the panel is shown; the chat button toggles the panel, and a per-frame coroutine closes it when
 * focus moves elsewhere. Click_Send runs three checks in order: R_Lock, a two-second cooldown and
 * a repeat rule. If a check fails it shows a timed prompt; otherwise it forwards the text to
 * PlayerControl. _coShowPrompt holds the one running prompt coroutine, so each new prompt stops
 * the previous one.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;
using uTools;

public class MatchBarrageInputPrefab : MonoBehaviour 
{
    public MatchView ParentUI;

    public Button ic_Chat;
	public InputField ic_Input;
	public Button ic_Send;
    public Text ic_SendPrompt;
    
    /// <summary>
    /// Every Selectable under this panel; while one of them is selected, the panel stays open.
    /// </summary>
    private GameObject[] _SelectableObjs;
    
    /// <summary>
    /// Recently sent messages, newest at index 0, kept to at most MaxRepeatCount entries by
    /// Click_Send.
    /// </summary>
    private List<string> _InputMessages;
    private float _InputTime;
    private IEnumerator _coShowPrompt;

    private const byte MaxRepeatCount = 3;
    private const byte MaxInputLength = 20;
    
    private bool _isStarted;

    public void SetInit()
    {
        _InputMessages = new List<string>();
        this.gameObject.SetActive(false);
        (ic_Input.placeholder as Text).text = R_String.Get(753);
        ic_Input.onEndEdit.AddListener(OnInputEnd);

        ic_SendPrompt.rectTransform.parent.gameObject.SetActive(false);
		
        ic_Chat.onClick.AddListener(() =>
        {
            SetActive(!this.gameObject.activeSelf);
        });
		ic_Send.onClick.AddListener(Click_Send);
        
        // includeInactive is true because the panel was deactivated just above; without it,
        // nothing would be found.
        var _Selectables = GetComponentsInChildren<Selectable>(true);
        _SelectableObjs = new GameObject[_Selectables.Length];
        for (int i = 0; i < _SelectableObjs.Length; i++)
        {
            _SelectableObjs[i] = _Selectables[i].gameObject;
        }

        UpdateUI();
    }
	
	public void SetActive(bool active)
    {
        this.gameObject.SetActive(active);
        
        // _SelectableObjs is null until SetInit runs, so showing the panel before that starts no
        // watcher.
        if (active && _SelectableObjs != null)
        {
            StartCoroutine(DetectSelectedGameObject());
        }

        if(!active)
        {
            ic_SendPrompt.rectTransform.parent.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Closes the panel once the selected object is outside its selectables. A null selection does
    /// not close it, and the chat button is excluded so a click on it is left to its own toggle
    /// listener.
    /// </summary>
    private IEnumerator DetectSelectedGameObject()
    {
        while (this.gameObject.activeSelf)
        {
            var selectedGameObject = EventSystem.current.currentSelectedGameObject;
            // IndexOf returns -1 when the object is not in the list, so "< 0" treats only
            // objects outside the panel as outside.
            if (selectedGameObject && System.Array.IndexOf(_SelectableObjs, selectedGameObject) < 0)
            {
                if (selectedGameObject != ic_Chat.gameObject)
                {
                    SetActive(false);
                    yield break;
                }
            }
            yield return null;
        }
    }

    private void UpdateUI()
    {

    }

    /// <summary>
    /// Caps the text at MaxInputLength characters when editing ends; 25 typed characters become the
    /// first 20.
    /// </summary>
    private void OnInputEnd(string text)
    {
        if(text.Length>MaxInputLength)
        {
            ic_Input.text = text.Substring(0, MaxInputLength);
        }
    }

	private void Click_Send()
    {
		// Trimmed first, so whitespace-only input counts as empty and is ignored.
		var input = ic_Input.text.Trim();

        if (string.IsNullOrEmpty(input))
        {
            return;
        }
        
        if (R_Lock.IsContains(input))
        {
            if (_coShowPrompt != null)
            {
                StopCoroutine(_coShowPrompt);
            }
            _coShowPrompt = ShowPrompt(754);
            StartCoroutine(_coShowPrompt);
            return;
        }
        
        // A send less than 2 s after the last successful one shows prompt 755 and leaves the text
        // in the field.
        if(Time.realtimeSinceStartup - _InputTime < 2f)
        {
            if (_coShowPrompt != null)
            {
                StopCoroutine(_coShowPrompt);
            }
            _coShowPrompt = ShowPrompt(755);
            StartCoroutine(_coShowPrompt);
            return;
        }

        // Blocks a fourth identical message: when all three stored messages equal the input,
        // prompt 756 is shown. With fewer than three stored, this check is skipped.
        if (_InputMessages.Count >= MaxRepeatCount)
        {
            bool Judge = true;
            for (int i = 0; i < MaxRepeatCount; ++i)
            {
                Judge &= _InputMessages[i] == input;
            }
            if (Judge)
            {
                if (_coShowPrompt != null)
                {
                    StopCoroutine(_coShowPrompt);
                }
                _coShowPrompt = ShowPrompt(756);
                StartCoroutine(_coShowPrompt);
                return;
            }
        }
        
        ic_SendPrompt.rectTransform.parent.gameObject.SetActive(false);
        if (_coShowPrompt != null)
        {
            StopCoroutine(_coShowPrompt);
            _coShowPrompt = null;
        }
        // Trims the history to two entries before inserting, so it never exceeds three; for
        // example, [a,b,c] becomes [a,b] and then [x,a,b].
        for (int i = _InputMessages.Count - 1; i >= MaxRepeatCount - 1; i--)
        {
            _InputMessages.RemoveAt(i);
        }
        _InputMessages.Insert(0, input);
        
        PlayerControl.CurrentControl.Send_TV_BarrageMessage(input);
		ic_Input.text = string.Empty;
        // Stamped only on success, so rejected attempts do not restart the cooldown.
        _InputTime = Time.realtimeSinceStartup;
    }

    /// <summary>
    /// A prompt that is already visible is hidden for 0.2 s before the new text appears, and each
    /// prompt stays up for 2 s. On the first call only, the text object is also switched off for
    /// one frame and back on.
    /// </summary>
    private IEnumerator ShowPrompt(int stringID)
    {
        if (ic_SendPrompt.rectTransform.parent.gameObject.activeSelf)
        {
            ic_SendPrompt.rectTransform.parent.gameObject.SetActive(false);
            yield return new WaitForSeconds(0.2f);
        }
        ic_SendPrompt.text = R_String.Get(stringID);

        ic_SendPrompt.rectTransform.parent.gameObject.SetActive(true);
        
        if(!_isStarted)
        {
            _isStarted = true;
            ic_SendPrompt.gameObject.SetActive(false);
            yield return null;
            ic_SendPrompt.gameObject.SetActive(true);
        }
        yield return new WaitForSeconds(2f);
        ic_SendPrompt.rectTransform.parent.gameObject.SetActive(false);
    }
}
