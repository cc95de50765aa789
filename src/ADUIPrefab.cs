/*
 * Holds the ad form's image and its action and go-back buttons, which ADUI loads and wires.
 */
using UnityEngine;
using UnityEngine.UI;

public class ADUIPrefab : MonoBehaviour {
    public RawImage ic_Image;
    public Button ic_Action;
    public Button ic_GoBack;
}
