/*
 * Holds references to the parts of the sign-up screen. Awake hides the data form, the control
 * panel and the record button, so the screen opens on the rule list.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_SignUp : MonoBehaviour
{
    [Header("上UI")]
    public Text UIName;
    public Button BackBtn;
    [Header("中UI")]
    public GameObject ControlObj;
    public GameObject ScrollRectObj;
    public Button DirectBtn;
    public Button SelectVideoBtn;
    public Button RecordBtn;
    [Header("介面切換")]
    public GameObject RuleInfoObj;
    public GameObject DataFillObj;
    public GameObject SelectObj;
    public GameObject DirectSignObj;

    private void Awake()
    {
        DataFillObj.SetActive(false);
        ControlObj.SetActive(false);
        RecordBtn.gameObject.SetActive(false);
    }

}
