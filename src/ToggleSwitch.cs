/*
 * Awake subscribes Switch to the toggle's changes and calls it once, so the labels match the state
 * before any change.
 */
using UnityEngine;
using UnityEngine.UI;

// 切換按鈕：開啟時顯示 labelOn，關閉時顯示 labelOff
public class ToggleSwitch : MonoBehaviour
{
    public Toggle toggle;
    public Text labelOn;
    public Text labelOff;

    void Awake()
    {
        toggle.onValueChanged.AddListener(Switch);
        Switch(toggle.isOn);
    }

    void Switch(bool isOn)
    {
        labelOn.gameObject.SetActive(isOn);
        labelOff.gameObject.SetActive(!isOn);
    }
}
