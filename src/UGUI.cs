/*
 * On first use, builds three root objects that survive scene loads, each with a camera, a canvas
 * and empty layer objects. Only the first canvas starts active. The getter rebuilds all three when
 * the first canvas has been destroyed.
 */
using UnityEngine;

// 介面階層：[0] 主介面 (layers 依 GameRegistry.UI_SortOrder 排序)，[1] 看板影片的 RenderTexture，[2] 攝影機擷取
public static class UGUI
{
    public class Hierarchy
    {
        public Canvas canvas;
        public Camera camera;
        public GameObject[] layers;
    }

    static Hierarchy[] _hierarchies;

    public static Hierarchy[] Hierarchies
    {
        get
        {
            // 場景重建後重新建立
            if (_hierarchies == null || !_hierarchies[0].canvas)
            {
                _hierarchies = new Hierarchy[]
                {
                    CreateHierarchy("UGUI", GameRegistry.UI_SortOrder.Length, true),
                    CreateHierarchy("UGUI_RenderTexture", 1, false),
                    CreateHierarchy("UGUI_Capture", 1, false),
                };
            }
            return _hierarchies;
        }
    }

    static Hierarchy CreateHierarchy(string name, int layerCount, bool active)
    {
        // DontDestroyOnLoad keeps each root, with its camera, canvas and layers, alive across
        // scene changes.
        GameObject root = new GameObject(name);
        Object.DontDestroyOnLoad(root);

        Hierarchy hierarchy = new Hierarchy();
        hierarchy.camera = new GameObject("Camera").AddComponent<Camera>();
        hierarchy.camera.transform.SetParent(root.transform, false);
        hierarchy.canvas = new GameObject("Canvas", typeof(RectTransform)).AddComponent<Canvas>();
        hierarchy.canvas.transform.SetParent(root.transform, false);
        hierarchy.layers = new GameObject[layerCount];
        for (int n = 0; n < layerCount; n++)
        {
            // Layers are added in index order as canvas children, and later siblings draw over
            // earlier ones in uGUI. So a higher layer index renders on top, which the back-key
            // scan in UIController relies on.
            hierarchy.layers[n] = new GameObject("Layer" + n, typeof(RectTransform));
            hierarchy.layers[n].transform.SetParent(hierarchy.canvas.transform, false);
        }
        hierarchy.canvas.gameObject.SetActive(active);
        return hierarchy;
    }
}
