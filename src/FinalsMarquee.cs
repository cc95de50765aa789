/*
 * Scrolls queued text messages across this component's rect from right to left, one at a time,
 * using a position tween. AddMessage appends to the queue and starts Process. Process moves the
 * text just past the right edge, tweens it off the left edge, and waits on a flag that the tween's
 * finish callback sets. Init must run first, because it caches both RectTransforms and subscribes
 * that callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FinalsMarquee : MonoBehaviour
{
	public Text ic_Text;
	public uTools.uTweenPosition ic_Tween;

	Rect _visibleRect;
	RectTransform _textform;
	List<string> _messages = new List<string>();
	bool _tweenIsDone;

	//Init
	public void Init()
	{
		_visibleRect = GetComponent<RectTransform>().rect;
		_textform = ic_Text.GetComponent<RectTransform>();
		_textform.anchorMin = new Vector2(0, 1);
		_textform.anchorMax = new Vector2(0, 1);
		ic_Text.alignment = TextAnchor.MiddleLeft;
		ic_Text.text = null;
		ic_Tween.onFinished.AddListener(OnTweenFinished);
	}

	//Add Chat Message
	public void AddMessage(string message)
	{
		_messages.Add(message);
		StartCoroutine(Process());
	}

	//Oper Chat Message
	public IEnumerator Process()
	{
		// If another message is already queued, a loop is running and will reach this message, so
		// only the coroutine started on an empty queue does the work.
		if (_messages.Count > 1)
			yield break;

		while (_messages.Count > 0)
		{
			//Init
			Vector2 startPos = _textform.anchoredPosition;
			startPos.x = _visibleRect.width + ic_Text.fontSize * 2;
			_textform.anchoredPosition = startPos;
			ic_Text.text = _messages[0];

			//Run
			Vector2 endPos = startPos;
			// Both ends add a margin of two font sizes, so the text starts and ends fully outside
			// the visible rect.
			endPos.x = -ic_Text.fontSize * 2 - ic_Text.preferredWidth;
			_tweenIsDone = false;
			ic_Tween.from = startPos;
			ic_Tween.to = endPos;
			// Duration comes from distance at 150 units per second: width 400, fontSize 20 and
			// preferredWidth 300 give a start of 440 and an end of -340, so 780/150 = 5.2 seconds.
			ic_Tween.duration = (startPos.x - endPos.x) / 150.0f;
			ic_Tween.ResetToBeginning();
			ic_Tween.enabled = true;

			//Wait for the tween
			while (_tweenIsDone == false)
				yield return null;

			//Delete data
			_messages.RemoveAt(0);
		}
	}

	//Tween finished
	void OnTweenFinished()
	{
		_tweenIsDone = true;
	}
}
