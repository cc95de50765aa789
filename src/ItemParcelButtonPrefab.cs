/*
 * Button for the parcel screen: Init hooks its click to the shared ItemParcelControl's OpenUI, and
 * SetTween starts or stops its rotation tween.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

using uTools;

public class ItemParcelButtonPrefab : MonoBehaviour
{
    public GameObject ic_Obj;

    public Button ic_Open;

    public uTweenRotation ic_Tween;

    ItemParcelControl _parcelControl;

    //----------------------

    public void Init()
    {
        _parcelControl = CommonObject<ItemParcelControl>.Object;

        ic_Open.onClick.AddListener(() =>
        {
            _parcelControl.OpenUI();
        });
    }

    //----------------------

    public void SetTween(bool active)
    {
        ic_Tween.enabled = active;
        // Stopping also resets the rotation to zero, so the icon doesn't freeze at an angle.
        if (!active)
            ic_Tween.transform.localEulerAngles = Vector3.zero;
    }
}
