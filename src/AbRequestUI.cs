/*
 * Controls the ad request dialog. On create it takes the ADAsk component from its prefab and puts
 * it in the asking state, and the back key plays a click before the base back behaviour.
 */
using UnityEngine;

public class AbRequestUI : UIController
{
    public ADAsk _askAD;

    protected override void Create()
    {
        _askAD = PrefabObject.GetComponent<ADAsk>();
        _askAD.Init();
    }

    protected override void OnBackPressed()
    {
        AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
        base.OnBackPressed();
    }
}
