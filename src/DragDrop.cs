/*
 * Lets the player drag a numbered ball onto one of the boxes in BoxObjData. Pressing moves the
 * ball up to StartObj's parent and enlarges it. Releasing raycasts under the pointer: a hit on a
 * box's collider places the ball there, and a miss sends it home. Placing first evicts any ball of
 * another value already in the box. After every placement or return, each box whose recorded ball
 * is no longer its child is marked empty.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DragDrop : MonoBehaviour, IDragHandler, IPointerDownHandler, IPointerUpHandler
{
	public BoxPlacedata[] BoxObjData;
	public GameObject StartObj;
	public int Value;
	private Vector3 StartPos;
	public BallObjdata BallData;
	private BoxPlacedata BoxObj;
	private void Start()
	{
		StartPos = transform.localPosition;
		BallData = new BallObjdata();
		BallData.Obj = gameObject;
		BallData.NumText = gameObject.transform.Find("Text").GetComponent<Text>();
		BallData.NumBtnPos = StartPos;
	}

	public void GetValue(int Num)
	{
		// Runs Start so BallData exists even when this is called before Unity's own Start.
		Start();
		Value = Num;
		BallData.NumText.text = Value.ToString();
		BallData.NumText.color = Color.white;
	}
	
	public void BallObjActive(bool IsActive)
	{
		BallData.Obj.SetActive(IsActive);
	}
	
	public void OnDrag(PointerEventData eventData)
	{
		GetComponent<RectTransform>().pivot.Set(0f, 0f);
		transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		// Takes the ball out from under StartObj, to StartObj's parent, for the drag.
		transform.parent = StartObj.transform.parent;

		transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
	}
	
	public void OnPointerUp(PointerEventData eventData)
	{ 
		transform.localScale = Vector3.one;
		var mousePosition = (Vector2)(Camera.main.ScreenToWorldPoint(Input.mousePosition));
		// A zero-direction ray only reports a collider at the pointer's point.
		var target = Physics2D.Raycast(mousePosition, Vector2.zero);
		if (target.collider != null)
		{
			foreach(BoxPlacedata n in BoxObjData)
			{
				if (target.collider == n.NumCollider)
				{
					ChangeValueAll(n);
					return ;
				}
				else
					ReductionPos();
			}
		}
		else
		   ReductionPos(); 
	}

	public void ReductionPos()
	{
		transform.parent = StartObj.transform;
		transform.localPosition = StartPos;
		RemoveBox();
		BoxValueState();
	}

	bool HasBoxValue(BoxPlacedata data)
	{
		return data != null && data.BallObj != null && data.BallValue != Value;
	}

	public bool IsBoxValue(BoxPlacedata data)
	{
		// A box counts as filled only while its recorded ball is still its child.
		return data != null && data.BallObj != null && data.BallObj.transform.parent == data.Obj.transform;
	}
	
	public void RemoveBox()
	{
		if(BoxObj == null)
			return ;
		if (!IsBoxValue(BoxObj))
		{
			BoxObj.HasBallObj = false;
			BoxObj.BallValue = 0;
			BoxObj.BallObj = null;
		}
	}
	
	void BoxValueState()
	{
			foreach(BoxPlacedata n in BoxObjData)
			{
				ShowBoxMeg(n);
			}
	}
	
	
	void ChangeValueAll(BoxPlacedata data)
	{
		// Frees the box this ball held before: this ball was reparented on pointer down, so that
		// box no longer has it as a child.
		BallState.copy.RemoveBox(BoxObj);
		if(HasBoxValue(data))
		{
			data.BallObj.transform.parent = data.Ballparent.transform;
			data.BallObj.transform.localPosition = data.BallPos;
			BallState.copy.RemoveBox(data);
			data.HasBallObj = false;
			data.BallValue = 0;
			data.BallObj = null;
		}
		
		transform.parent = data.Obj.transform;
		transform.localPosition = data.AnswerPos;
		data.BallObj = BallData.Obj;
		data.BallPos = BallData.NumBtnPos;
		data.Ballparent = StartObj;
		data.BallValue = Value;
		data.HasBallObj = true;
		BoxObj = data;
		//-----更改盒子狀態
		BoxValueState();
	}
	
	void ShowBoxMeg(BoxPlacedata data)
	{
		if (IsBoxValue(data))
		{
		}
		else
		{
			data.HasBallObj = false;
			data.BallValue = 0;
		}
	}
}
