/*
 * Per-slot state for a drop box: its collider, where a placed ball sits, and the held ball with
 * its home parent, position and value.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoxPlacedata
{
	public int ID;
	public GameObject Obj;
	public BoxCollider2D NumCollider;
	public Vector3 AnswerPos;
	public string PlaceStr;
	public bool HasBallObj;
	public GameObject BallObj;
	public Vector3 BallPos;
	public int BallValue;
	public GameObject Ballparent;
	
	/// <summary>
	/// Sends the held ball back home and marks the box empty, with value 0.
	/// </summary>
	public void ReductionPos()
	{
		BallObj.transform.parent = Ballparent.transform;
		BallObj.transform.localPosition = BallPos;
		HasBallObj = false;
		BallValue = 0;
	}

	/// <summary>
	/// Locks a correct ball: collider, drag and button off, new sprite, black text.
	/// </summary>
	public void AnswerIsRight()
	{
		NumCollider.enabled = false;
		DragDrop DraogObj = BallObj.GetComponent<DragDrop>();
		DraogObj.enabled = false;
		Image img = BallObj.GetComponent<Image>();
		Button btn = BallObj.GetComponent<Button>();
		Text t = BallObj.transform.Find("Text").GetComponent<Text>();
		btn.enabled = false;
		img.LoadSprite("button_006_d");
		t.color = Color.black;
	}
}
