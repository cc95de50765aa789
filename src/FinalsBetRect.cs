/*
 * Groups a bet area's scene references, its two choices and its song info. InitOnce clones EU_059
 * under G_Point and hides it, and Update_CurrentPoint_Effect later toggles it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class FinalsBetRect
{
    public GameObject ic_GameObject;
    public GameObject G_Point;
    public Text ic_ScoreLabel;
    public Text ic_Score;
    public GameObject EU_059;

    public FinalsBetChoice G_Yes;

    public FinalsBetChoice G_No;

    public Text ic_Prompt;

    public FinalsBetSongData G_Info;

    private GameObject _eu_059;

    public void InitOnce()
    {
        if (EU_059)
        {
            _eu_059 = UnityEngine.Object.Instantiate(EU_059);
            _eu_059.transform.SetParent(G_Point.transform, false);
            _eu_059.SetActive(false);
        }
    }

    public void Update_CurrentPoint_Effect(bool active)
    {
        if(_eu_059) {
            _eu_059.gameObject.SetActive(active);
        }
    }
}
