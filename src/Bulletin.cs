/*
 * Fills one bulletin cell of a scrolling list from MapManager's bulletin data at the cell's index.
 * Either of two buttons expands or collapses a nested one-entry list, and on expand that list is
 * scrolled to its top after a short delay.
 */
using UnityEngine;
using UnityEngine.UI;

using System;
using System.Collections;
using System.Collections.Generic;

public class Bulletin : MonoBehaviour {

	[Header("公告")]
	public RawImage        ADPic;
	public Button          ScaleBtn;
	public Button          ScaleBtn1;
	public GameObject	   ScaleImg;
	public LoopVerticalScrollRect  VScale;
	
	private int Index;
	private R_Bulletin Data;
	//---------------------------
	private const ushort STRING_382 = 382;// 在轉蛋機抽別人可以得到主人推薦給您的貨幣或產品。
	private const ushort STRING_383 = 383;// 空間主人可在這裡設定推薦給訪客的貨幣或產品。
	//-----------------------------------------
	public string BulletinDesc {
		get {
			return MapManager.Instance.BulletinData [Index].Desc;
		}
	}
	//-------------
	public string BulletinURL {
		get {
			return MapManager.Instance.BulletinData[Index].URL;
		}
	}
	//-------------
	public byte LinkKind {
		get {
			return MapManager.Instance.BulletinData[Index].LinkKind;
		}
	}
	//------------------
	public void ScrollCellIndex(int idx)
	{
		Index = idx;
		Data = MapManager.Instance.BulletinData[idx];
		ADPic.LoadSprite(Data.PicName);

		// The cell is rebound for other indexes, so old listeners are removed before ScaleClick is
		// added. Otherwise each rebind would add one more call per click.
		ScaleBtn.onClick.RemoveAllListeners();
		ScaleBtn.onClick.AddListener(ScaleClick);
		
		ScaleBtn1.onClick.RemoveAllListeners();
		ScaleBtn1.onClick.AddListener(ScaleClick);


		VScale.totalCount = 1;
		
	}
	//------------
	void ScaleClick()
	{
		VScale.gameObject.SetActive(!VScale.gameObject.activeSelf);
		if( ! VScale.gameObject.activeSelf )
		{
			// The arrow sits at -90 degrees about z when collapsed and +90 when expanded, a half
			// turn apart.
			ScaleImg.gameObject.transform.localRotation = Quaternion.Euler(Vector3.back * 90);
		}
		else
		{
			ScaleImg.gameObject.transform.localRotation = Quaternion.Euler(Vector3.forward * 90);
		}
		StartCoroutine(RePosition());
		
		AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
	}
	
	IEnumerator RePosition()
	{
		if( ! VScale.gameObject.activeSelf )
		{
			yield break;
		}
		// After a 0.05 s wait the nested list is set to 1, which is the top for a vertical
		// normalized position.
		yield return new WaitForSeconds(0.05f);
		VScale.verticalNormalizedPosition = 1f;
	}
}
