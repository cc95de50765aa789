/*
 * Holds inspector references to a point label, an image and a caption.
 */
using UnityEngine;
using UnityEngine.UI;

public class eu_053 : MonoBehaviour {

    public Text I_GetPoint; 
    
    public RawImage I_Advertise;
    public Text I_Advertise_Text;
}
