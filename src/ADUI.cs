/*
 * Controls the advertisement form. Its buttons are handed to the shared AdvertiseControl, and the
 * form shows that control's current ad image. When the form is hidden and the map manager's option
 * is OnSwitch or iOS, it may show a reminder about the day sign count, which can lead to the
 * playground.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class ADUI : UIController {

    AdvertiseControl _adControl;
    ADUIPrefab _adUI;

    protected override void Create()
    {
        _adControl = CommonObject<AdvertiseControl>.Object;
        _adUI = PrefabObject.GetComponent<ADUIPrefab>();
        _adUI.ic_GoBack.onClick.AddListener(() =>
        {
            _adControl.GoBack();
        });

        _adUI.ic_Action.onClick.AddListener(() =>
        {
            _adControl.GoClick();
        });

        EventHandler.OnShowForm = () =>
        {
            OnShowForm();
        };

        EventHandler.OnHideForm = () =>
        {
            OnHideForm();
        };

        // The big map UI's HideOrder is called once, when the form is created.
        UIStation.Class<BigMapUI>().HideOrder();
    }

    void OnShowForm()
    {
        R_AD Data = _adControl.Data;
        _adUI.ic_Image.LoadSprite(Data.SpriteName);
    }

    void OnHideForm()
    {
        if (MapManager.Instance.ShowNotOnTimeMsg == R_AD.Options.OnSwitch || 
            MapManager.Instance.ShowNotOnTimeMsg == R_AD.Options.iOS)
        {
            // Reads the day sign ID from row 1 of the card game table and the player's count for
            // it. Below 2, the dialog is passed the number still missing; for example, a count of
            // 0 passes 2 and a count of 1 passes 1.
            int schematicId = TableData.GetData<R_CardGame>(1).DaySignID;
            int c = PlayerControl.CurrentControl.PlayerData.StaticSignCount.GetCount(schematicId);
            if (c < 2)
            {
                // ShowPlayGroundUI is passed as one of the dialog's callbacks.
                MessageDialog.ShowContent(601, new object[] { 2 - c }, null, ShowPlayGroundUI, null);
            }
        }
            
    }

    void ShowPlayGroundUI()
    {
        UIStation.Class<BigMapUI>().HideOrder();
        UIStation.Class<PlayGroundUI>().Show();
    }

    protected override void OnBackPressed()
    {
        // The device back key does the same as the go-back button while that button exists;
        // otherwise the base back behaviour runs.
        if (_adUI && _adUI.ic_GoBack)
        {
            _adUI.ic_GoBack.onClick.Invoke();
        }
        else
        {
            base.OnBackPressed();
        }
    }
}
