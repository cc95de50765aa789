// Stand-in for the Unity engine (UnityEngine): textures, materials, camera, canvas, renderers, animation, audio, physics 2D, GUI, movies — keep values, draw nothing
using System;
using System.Collections;

namespace UnityEngine
{
    public enum FilterMode { Point = 0 }

    public enum TextureFormat { RGBA32 = 4, ARGB32 = 5 }

    public enum WrapMode { }

    public enum TextAnchor { MiddleLeft = 3 }

    public enum FullScreenMovieControlMode { Full = 0 }

    public class Texture : Object
    {
        public FilterMode filterMode { get; set; }

        // 每張貼圖各有自己的原生指標 (替身以物件編號代之)
        public IntPtr GetNativeTexturePtr() { return new IntPtr(GetInstanceID()); }
    }

    public class Texture2D : Texture
    {
        internal Texture2D() { }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) { }

        // 不解碼內容
        public bool LoadImage(byte[] data) { return data != null && data.Length >= 24; }
    }

    public class RenderTexture : Texture
    {
        internal RenderTexture() { }

        public RenderTexture(int width, int height, int depth) { }

        public bool Create() { return true; }

        public void Release() { }
    }

    public struct WebCamDevice
    {
        public string name { get; internal set; }
        public bool isFrontFacing { get; internal set; }
    }

    // 沒有攝影機：devices 為空陣列
    public class WebCamTexture : Texture
    {
        internal WebCamTexture() { }

        public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight, int requestedFPS) { }

        public static WebCamDevice[] devices { get { return new WebCamDevice[0]; } }

        public void Play() { }

        public void Stop() { }
    }

    public sealed class Shader : Object
    {
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        internal Material() { }

        public Material(Shader shader) { }
    }

    public sealed class Sprite : Object
    {
        public Rect rect { get; internal set; }
    }

    public class Camera : Behaviour
    {
        public Color backgroundColor;
        public RenderTexture targetTexture;

        /// <summary>
        /// Returns the first enabled Camera on an active object, whatever its tag, while Unity
        /// returns only a camera tagged MainCamera.
        /// </summary>
        public static Camera main { get { return FindObjectOfType<Camera>(); } }

        public void Render() { }

        /// <summary>
        /// This and WorldToScreenPoint return the point unchanged, so screen and world coordinates
        /// coincide here. Unity projects the point through the camera.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }

        public Vector3 WorldToScreenPoint(Vector3 position) { return position; }
    }

    public sealed class Canvas : Behaviour
    {
        public bool overrideSorting;
        public int sortingOrder;
    }

    public sealed class CanvasRenderer : Component
    {
        public void SetAlpha(float alpha) { }
    }

    public sealed class SpriteRenderer : Component
    {
        public Color color = Color.white;
    }

    public sealed class AnimationState
    {
        public string name;
    }

    public sealed class AnimationClip : Object { }

    public sealed class Animation : Behaviour, IEnumerable
    {
        public IEnumerator GetEnumerator() { return new AnimationState[0].GetEnumerator(); }

        public bool IsPlaying(string name) { return false; }
    }

    public class Animator : Behaviour
    {
    }

    public sealed class AudioClip : Object
    {
    }

    public sealed class AudioSource : Behaviour
    {
        public bool loop;
        public bool mute;
        public AudioClip clip;

        public void Play() { }
        public void PlayOneShot(AudioClip clip) { }
        public void Stop() { }
        public void Pause() { }
    }

    public class Collider2D : Behaviour { }

    public sealed class BoxCollider2D : Collider2D
    {
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get { return null; } }
    }

    public static class Physics2D
    {
        /// <summary>
        /// Always returns a hit whose collider is null, as if nothing was hit. Unity casts the ray
        /// against the scene's 2D colliders.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) { return new RaycastHit2D(); }
    }

    public sealed class GUISkin : Object { }

    // OnGUI 不會被呼叫；這些方法只保留簽名
    public class GUI
    {
        public static GUISkin skin { get; set; }

        public static void Box(Rect position, string text) { }

        public static bool Button(Rect position, string text) { return false; }

        public static void Label(Rect position, string text) { }

        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue) { return value; }
    }

    public static class Handheld
    {
        public static bool PlayFullScreenMovie(string path, Color bgColor) { return PlayFullScreenMovie(path, bgColor, FullScreenMovieControlMode.Full); }

        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
        {
            Debug.Log("PlayFullScreenMovie: " + path);
            return true;
        }
    }
}
