/*
 * Holds a draggable ball's object, home position and number label.
 */
using UnityEngine;
using UnityEngine.UI;

public class BallObjdata
{
	public GameObject Obj;
	public Vector3 NumBtnPos;
	public Text NumText;
}
