using UnityEngine;

// 程式進入點: 提供非 MonoBehaviour 類別使用的協程宿主
public class App : MonoBehaviour
{
    public static MonoBehaviour Behaviour;
    // 掛有 WebViewBehavior 的物件
    public static GameObject goObjects;

    public GameObject Objects;

    void Awake()
    {
        Behaviour = this;
        goObjects = Objects;
    }
}
