/*
 * Inspector references for the file server picker's dropdown, buttons and HTTPS toggle.
 */
using UnityEngine;
using UnityEngine.UI;

public class FileIPView : MonoBehaviour
{
    public Dropdown ic_Dropdown;
    public Button ic_Start;
    public Button ic_Close;
    public Toggle ic_SupportHttps;
}
