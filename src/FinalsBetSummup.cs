/*
 * Shows the end-of-round summary. InitOnce caches FinalsControl, clones EU_057 into its slot,
 * loads its banner and hides the panel. ShowEffect toggles the panel, and on showing it writes
 * SumupGetPoints through string 844.
 */
using System;
using UnityEngine;

[Serializable]
public class FinalsBetSummup
{
    public GameObject ic_GameObject;
    public PrefabSlot EU_057;

    private eu_057 _effect;

    private FinalsControl _control;

    public void InitOnce()
    {
        _control = CommonObject<FinalsControl>.Object;

        if (EU_057.Prefab)
        {
            string id = "Aendbanner";
            GameObject prefabObject = UnityEngine.Object.Instantiate(EU_057.Prefab);
            prefabObject.transform.SetParent(EU_057.transform, false);
            _effect = prefabObject.GetComponent<eu_057>();
            _effect.I_AD.LoadSprite(id);
        }

        ic_GameObject.SetActive(false);
    }

    public void ShowEffect(bool active)
    {
        ic_GameObject.SetActive(active);

        if (active && _effect)
        {
            // The points are read each time the panel is shown, so they match the data at that
            // moment.
            _effect.I_GetPoint.text = string.Format(R_String.Get(844), _control.Data.SumupGetPoints);
        }
    }
}
