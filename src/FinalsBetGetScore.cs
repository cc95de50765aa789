/*
 * Runs the score result panel. InitOnce clones the EU_053 prefab into its slot, blanks its texts
 * and hides the panel. The update methods then fill in the points and an advertisement, and both
 * return at once if no clone exists.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class FinalsBetGetScore
{
    public GameObject ic_GameObject;
    public PrefabSlot EU_053;
    private eu_053 _eu_053;

    public void InitOnce()
    {
        if (EU_053.Prefab)
        {
            GameObject prefabObject = UnityEngine.Object.Instantiate(EU_053.Prefab);
            prefabObject.transform.SetParent(EU_053.transform, false);

            _eu_053 = prefabObject.GetComponent<eu_053>();
            _eu_053.I_GetPoint.text = string.Empty;
            _eu_053.I_Advertise.LoadSprite(string.Empty);
            _eu_053.I_Advertise_Text.text = string.Empty;
        }

        ic_GameObject.SetActive(false);
    }

    public void Update_Points(uint points)
    {
        if (!_eu_053)
            return;
        // String 843 serves as a format string, with the points as its only argument.
        _eu_053.I_GetPoint.text = string.Format(R_String.Get(843), points);
    }

    public void Update_Advertise(R_admission data)
    {
        if(!_eu_053)
            return;

        // A null entry hides the advertisement image.
        if (data == null)
        {
            _eu_053.I_Advertise.gameObject.SetActive(false);
        }
        else
        {
            _eu_053.I_Advertise.gameObject.SetActive(true);

            // Whether the player's StaticSign holds data.End picks string 854 over 853. Both
            // branches pass the name and reward count and load the same icon.
            bool sign = PlayerControl.CurrentControl.PlayerData.StaticSign.HasSign(data.End);
            if (!sign)
            {
                _eu_053.I_Advertise.LoadSprite(data.Icon);
                _eu_053.I_Advertise_Text.text = string.Format(R_String.Get(853), data.Name, data.RewordNum);
            }
            else
            {
                _eu_053.I_Advertise.LoadSprite(data.Icon);
                _eu_053.I_Advertise_Text.text = string.Format(R_String.Get(854), data.Name, data.RewordNum);
            }
        }
    }
}
