/*
 * Shows up to three supporter heads from FinalsControl's SupRankList in a panel that slides in.
 * The panel slides back out five seconds later. Init caches the controller, sets the tip text and
 * wires the button to request the list. RefreshData redraws the heads and plays the slide each
 * time it is called.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FinalsSupRank : MonoBehaviour
{
    public GameObject[] SingerObj = new GameObject[3];
    public RawImage[] Head = new RawImage[3];
    public Text _TipText;
    public Button _Obj;

    FinalsControl _control;
    const int String_883 = 883;

    public void Init()
    {
        _control = CommonObject<FinalsControl>.Object;

        _TipText.text = R_String.Get(String_883);
        _Obj.onClick.AddListener(() => { PlayerControl.CurrentControl.Send_GetSupSingerList(); });

        this.gameObject.SetActive(false);
    }

    public void RefreshData()
    {
        // All slots are hidden first, so only as many heads as SupRankList has entries appear. The
        // list must hold at most three.
        for(int i = 0; i < 3; i++)
        {
            SingerObj[i].SetActive(false);
        }

        for (int i = 0; i < _control.SupRankList.Count; i++)
        {
            SingerObj[i].SetActive(true);
            Head[i].LoadPersonalImage(_control.SupRankList[i].CardID, _control.SupRankList[i].FBID);
        }

		this.gameObject.SetActive(true);

		// The panel slides from x 168 to -168 at y -68. The duration passed here is replaced by
		// 0.5 seconds before playing.
		var A = uTools.uTweenPosition.Begin(gameObject, new Vector3(168, -68, 0), new Vector3(-168, -68, 0), 1, 0);
		A.duration = 0.5f;
		A.PlayForward();

		StartCoroutine(_CoordinateHoming());
    }

    private System.Collections.IEnumerator _CoordinateHoming()
    {
        // Each RefreshData starts its own timer, so every call schedules its own slide back after
        // five seconds.
        yield return new WaitForSeconds(5);
		var A = uTools.uTweenPosition.Begin(this.gameObject, new Vector3(-168, -68, 0), new Vector3(168, -68, 0), 1, 0);
		A.duration = 0.5f;
		A.PlayForward();
    }
}
