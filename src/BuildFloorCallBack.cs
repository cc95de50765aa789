/*
 * Caches the sibling BuildFloor in Awake and passes each scroll cell index to its Init, which
 * picks the sky, roof or regular floor layout for that row.
 */
using UnityEngine;

public class BuildFloorCallBack : MonoBehaviour 
{
	private BuildFloor _FloorObj;
	//-----------------
	private void Awake()
	{
		_FloorObj = gameObject.GetComponent<BuildFloor>();

	}
	//---------------------------------------------
	private void ScrollCellIndex(int idx)
	{
		_FloorObj.Init(idx);
		
	}
	//-----
}
