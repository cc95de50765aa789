/*
 * Holds inspector references to a point label and an image.
 */
using UnityEngine;
using UnityEngine.UI;

public class eu_057 : MonoBehaviour {

    public Text I_GetPoint;
    public RawImage I_AD;

}
