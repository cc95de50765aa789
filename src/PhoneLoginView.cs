/*
 * Object references for the phone binding screen: number and name inputs with their send button, a
 * toggled verification object, a code input and its send button.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 手機綁定畫面物件
/// </summary>
public class PhoneLoginView : MonoBehaviour
{
    public Button BackBtn;
    public InputField ic_PhoneNumber;
    public InputField ic_TrueName;
    public Button ic_SendTie;
    public GameObject ic_VerifyObj;
    public InputField ic_VerifyCode;
    public Button ic_SendVerify;
}
