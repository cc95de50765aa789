/*
 * Both overloads hand back the component through out. The path overload needs the child to exist,
 * because Transform.Find gives null otherwise and the chained call then throws.
 */
using UnityEngine;

// 介面元件取得工具
public static class UIControl
{
    // 取得根物件上的元件
    public static void GetObject<T>(GameObject root, out T component) where T : Component
    {
        component = root.GetComponent<T>();
    }

    // 取得子物件上的元件 (路徑以 / 分隔)
    public static void GetObject<T>(GameObject root, string childPath, out T component) where T : Component
    {
        component = root.transform.Find(childPath).GetComponent<T>();
    }
}
