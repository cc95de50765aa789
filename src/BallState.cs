/*
 * Lazily created shared holder of the DragDrop balls; it tells every ball whose value matches a
 * box's ball value to release that box.
 */
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BallState
{
	public DragDrop[] BallObj;
	private static BallState _copy;

	public static BallState copy
	{
		get
		{
			if (BallState._copy == null)
			{
				BallState._copy = new BallState();
			}
			return BallState._copy;
		}
	}
	
	public void RemoveBox(BoxPlacedata BoxObj)
	{
		if(BallObj == null)
			return ;
		if(BoxObj == null)
			return ;
		foreach(DragDrop n in BallObj)
		{
			if(n.Value == BoxObj.BallValue)
			{
				n.RemoveBox();
			}
		}
	}
}
