// Stand-in for the Unity player (host): the first scene's GameObjects and their components, wired as the inspector would
using System;
using System.Collections.Generic;
using UnityEngine;

public static class FirstScene
{
    public static void Load()
    {
        var objects = new List<GameObject>();
        GameObject webView = Create(objects, "Objects", typeof(WebViewBehavior));
        Create(objects, "App", typeof(App)).GetComponent<App>().Objects = webView;
        Create(objects, "UIStation", typeof(UIStation));
        Create(objects, "EtceteraPlugin", typeof(EtceteraPlugin));
        Create(objects, "GameLaunchTask", typeof(GameLaunchTask));
        // 如同載入場景: 全部建立完成後才啟用 (Awake), 下一個畫格 Start
        foreach (GameObject go in objects)
        {
            go.SetActive(true);
        }
    }

    static GameObject Create(List<GameObject> objects, string name, Type component)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        go.AddComponent(component);
        objects.Add(go);
        return go;
    }
}
