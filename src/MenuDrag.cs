/*
 * Draggable menu element that follows the pointer while dragged. On drop it tweens over 0.1 s to a
 * snapped local position at the top edge, the bottom edge or the nearest side.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using uTools;

public class MenuDrag : MonoBehaviour, IDragHandler, IDropHandler
{
	private Vector3 lastPos;
	private float Endx;
	private float Endy;
	private RectTransform _transform;
	private float duration = 0.1f;

	void Awake()
	{
		Endx = Screen.width / 2;
		Endy = Screen.height / 2;
		_transform = gameObject.GetComponent<RectTransform>();
		Debug.Log("endX:" + Endx + " endY:" + Endy);
	}
	public void OnDrag(PointerEventData eventData)
	{
		GetComponent<RectTransform>().pivot.Set(0f, 0f);
		// Uses Input.mousePosition converted through Camera.main, not the position carried by the
		// event.
		transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);

	}

	public void OnDrop(PointerEventData eventData)
	{
		// The vertical bands are checked first and keep x, so (400, -50) snaps to (400, -60).
		// Otherwise x snaps to 580 from 320 upward and to 60 below that, so (400, -500) becomes
		// (580, -500).
		if(transform.localPosition.y < -1024.5f)
		{
			lastPos = new Vector3(transform.localPosition.x,-1074.5f,transform.localPosition.z);
			uTweenPosition.Begin(gameObject,transform.localPosition, lastPos, duration, 0f);
			return;
		}
		if(transform.localPosition.y > -110f)
		{
			lastPos = new Vector3(transform.localPosition.x,-60f,transform.localPosition.z);
			uTweenPosition.Begin(gameObject,transform.localPosition, lastPos, duration, 0f);
			return;

		}
		if(transform.localPosition.x>=320f)
		{
			lastPos = new Vector3(580f,transform.localPosition.y,transform.localPosition.z);
		}
		else
		{
			lastPos = new Vector3(60f,transform.localPosition.y,transform.localPosition.z);
		}
		uTweenPosition.Begin(gameObject,transform.localPosition, lastPos, duration, 0f);
	}
}
