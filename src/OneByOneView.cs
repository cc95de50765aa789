/*
 * Holds inspector references for the camera preview, title and start/stop buttons; Start and
 * Update are empty.
 */
using UnityEngine;
using UnityEngine.UI;



public class OneByOneView : MonoBehaviour
{

    public Text ic_Title;
    public RawImage ic_CameraImg;

    public Button ic_StartBtn;
    public Text ic_BtnText;
    public Button ic_StopBtn;
    public Text ic_StopText;

    void Start()
    {

    }

    void Update()
    {

    }


}
