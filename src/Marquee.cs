/*
 * Scrolling ticker: Run queues text, and one coroutine started from Awake shows the queued
 * messages one at a time, first in first out. Each message slides from past the right edge to past
 * the left edge. Instance is set in Awake, so RunMessageId works only after that.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class Marquee : MonoBehaviour {
	public static Marquee Instance;
	public List<string> Messages = new List<string>();
    Text _controlComponent;
    Image _controlBackground;
    RectTransform _controlBackground_To;

    Vector3		    _StartPos;
    Vector3			_EndPos;
    Vector3			_backgroundPos;
    int				_backgroundSideWidth;
    void Awake(){
        Instance = this;
    	SetControlComponent (null);
	}

    /// <summary>
    /// The argument is unused; the label and background are found by child path, and each call
    /// starts another DoUpdate loop.
    /// </summary>
    public void SetControlComponent(Text component){
		_controlBackground = this.transform.Find ("Background").GetComponent<Image> ();
        _controlComponent = this.transform.Find ("Background/Text").GetComponent<Text> ();
		_controlBackground_To = _controlBackground.GetComponent<RectTransform> ();
		InitControlConmponent (string.Empty);
		StartCoroutine(DoUpdate ());
    }
	void InitControlConmponent(string text)
    {
		if (!_controlComponent){
			return;
		}
        // Start and end x are half the screen plus half the text width, with 160 more on screens
        // under 640 wide; a 720-wide screen and 300-wide text give 510 and -510.
        int _sidePos = (Screen.width < 640)?160:0;
        _controlComponent.text = text;
        int wNow = (int)_controlComponent.preferredWidth;
		_StartPos = _controlBackground_To.anchoredPosition;
		_StartPos.x = Screen.width / 2 + _sidePos + wNow / 2;
		_controlBackground_To.anchoredPosition = _StartPos;
		
		_EndPos = _StartPos;
		_EndPos.x = -(Screen.width / 2) - _sidePos - wNow / 2;
		if(string.IsNullOrEmpty(text))
		{
			_controlBackground_To.sizeDelta = Vector2.zero;
		}
		else
		{
		_controlBackground_To.sizeDelta = new Vector2(_controlComponent.preferredWidth + 20,_controlComponent.preferredHeight + 20);
		}
    }
	void PlayControlConmponent()
	{
		// Frame time is capped at 1/30 s, so the speed is 200 units per second but at most about
		// 6.7 units per frame; the 1020-unit trip above takes about 5.1 s.
		_StartPos.x -= Mathf.Min (Time.deltaTime, 1/30f) * 200;
		_controlBackground_To.anchoredPosition = _StartPos;
	}
    IEnumerator DoUpdate()
    {
		if(!_controlComponent){
			yield break;
		}
        while (true)
		{
			if(Messages.Count>0){
				InitControlConmponent(Messages[0]);
				do{
					yield return null;
					PlayControlConmponent();
				}while(_EndPos.x <= _StartPos.x);
				Messages.RemoveAt(0);
				yield return 0;
			}
			else{
				yield return null;
			}
		}
    }
	
	public void Run(string message){
		Messages.Add(message);
	}
	public int MessageCount{
		get{
			return Messages.Count;
		}
	}
	public static void RunMessageId(int id)
	{
		R_Marquee data = TableData.GetData<R_Marquee>(id);
		if (data == null || string.IsNullOrEmpty(data.Content))
		{
			return;
		}
		Instance.Run(data.Content);
	}
}

public class MarqueeData
{
	public byte Kind;
	public string Content;
}
