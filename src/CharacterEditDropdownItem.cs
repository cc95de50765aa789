/*
 * Deactivates the dropdown list row named "Item 0:", which hides the placeholder option.
 */
using UnityEngine;

/// <summary>
/// 將模板設定為取消啟動用
/// </summary>
public class CharacterEditDropdownItem : MonoBehaviour
{
    void Start()
    {
        if (name.StartsWith("Item 0:"))
            gameObject.SetActive(false);
    }
}
