/*
 * Lazily creates one shared instance for each type T. A component type with no Unity-object fields
 * gets its own GameObject, which is kept across scene loads and recreated if destroyed. Every
 * other type is built once with its parameterless constructor and cached.
 */
using System;
using UnityEngine;

// 共用物件：每種型別一個共用實體 (元件型別掛在自己的常駐物件上)
public static class CommonObject<T>
{
    private static T _object;

    public static T Object
    {
        get
        {
            // 畫面的元件 (欄位由預製物件填入，如 UI_Bulletin) 不另建物件，只做一般實體
            if (typeof(Component).IsAssignableFrom(typeof(T))
                && !Array.Exists(typeof(T).GetFields(), f => typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType)))
            {
                // 元件被銷毀後重新建立
                if (!(_object as Component))
                {
                    GameObject go = new GameObject(typeof(T).Name);
                    UnityEngine.Object.DontDestroyOnLoad(go);
                    _object = (T)(object)go.AddComponent(typeof(T));
                }
            }
            else if (_object == null)
            {
                _object = Activator.CreateInstance<T>();
            }
            return _object;
        }
    }
}
