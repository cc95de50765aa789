// Stand-in for the Unity engine (UnityEngine): Transform and RectTransform — hierarchy, sibling order, Find by path, kept positions
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return m_Parent; }
            set { SetParent(value, true); }
        }

        public int childCount { get { return m_Children.Count; } }

        public Vector3 position
        {
            // Adds only the parent's position and ignores parent rotation and scale, which Unity's
            // world position takes into account.
            get { return m_Parent == null ? localPosition : m_Parent.position + localPosition; }
            set { localPosition = m_Parent == null ? value : value - m_Parent.position; }
        }

        public Quaternion rotation
        {
            // Reads and writes the local rotation with no parent rotation applied, while in Unity
            // this is the world rotation.
            get { return localRotation; }
            set { localRotation = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }

        /// <summary>
        /// Adds to localPosition directly, while Unity's default Translate moves along the object's
        /// own rotated axes.
        /// </summary>
        public void Translate(Vector3 translation) { localPosition += translation; }

        public void SetParent(Transform parent) { SetParent(parent, true); }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parent == m_Parent) return;
            var before = Activation.Snapshot(m_GameObject);
            Vector3 world = position;
            SetParentRaw(parent);
            if (worldPositionStays) position = world;
            Activation.Apply(before);
        }

        internal void SetParentRaw(Transform parent)
        {
            if (m_Parent != null) m_Parent.m_Children.Remove(this);
            else EngineLoop.s_Roots.Remove(m_GameObject);
            m_Parent = parent;
            if (parent != null) parent.m_Children.Add(this);
            else if (!m_GameObject.m_Asset && !m_GameObject.m_Destroyed) EngineLoop.s_Roots.Add(m_GameObject);
        }

        // 替身物件缺少的子物件以空白子物件補上（名稱為其索引），同 Find
        public Transform GetChild(int index)
        {
            while (m_GameObject.m_Placeholder && index >= m_Children.Count)
                Placeholder.Child(m_GameObject, m_Children.Count.ToString());
            return m_Children[index];
        }

        // 依名稱路徑（以 '/' 分隔）尋找子物件，含未啟用者；替身物件缺少時補上空白子物件
        public Transform Find(string n)
        {
            var t = this;
            foreach (var part in n.Split('/'))
            {
                Transform next = null;
                foreach (var c in t.m_Children)
                    if (c.m_GameObject.name == part) { next = c; break; }
                if (next == null)
                {
                    if (!t.m_GameObject.m_Placeholder) return null;
                    next = Placeholder.Child(t.m_GameObject, part).m_Transform;
                }
                t = next;
            }
            return t;
        }

        public int GetSiblingIndex() { return m_Parent == null ? EngineLoop.s_Roots.IndexOf(m_GameObject) : m_Parent.m_Children.IndexOf(this); }

        public void SetSiblingIndex(int index)
        {
            // Root objects stay where they are, while Unity also reorders root objects within the
            // scene.
            var list = m_Parent == null ? null : m_Parent.m_Children;
            if (list == null) return;
            list.Remove(this);
            if (index < 0) index = 0;
            list.Insert(index > list.Count ? list.Count : index, this);
        }

        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

        public void SetAsFirstSibling() { SetSiblingIndex(0); }

        // 與 Unity 相同，以索引逐一走訪：走訪中刪除子物件不會拋出例外
        public IEnumerator GetEnumerator() { return new Enumerator(this); }

        class Enumerator : IEnumerator
        {
            readonly Transform m_Outer;
            int m_Index = -1;

            public Enumerator(Transform outer) { m_Outer = outer; }

            public object Current { get { return m_Outer.GetChild(m_Index); } }

            public bool MoveNext() { return ++m_Index < m_Outer.childCount; }

            public void Reset() { m_Index = -1; }
        }
    }

    // 所有 GameObject 的 transform 都是 RectTransform（本遊戲為 UI）
    public sealed class RectTransform : Transform
    {
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta = new Vector2(100f, 100f);

        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Rect rect { get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); } }
    }
}
