/*
 * Plain holder for the rule panel's root and two texts.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class FinalsBetRule
{
    public GameObject ic_GameObject;
    public Text ic_BigTitle;
    public Text ic_Rule;
}
