// Stand-in for the Unity engine (UnityEngine.EventSystems): EventSystem, UIBehaviour, pointer event data and handler interfaces
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void OnDisable() { }

        public virtual bool IsActive() { return isActiveAndEnabled; }
    }

    public class EventSystem : UIBehaviour
    {
        static EventSystem s_Current;
        GameObject m_Selected;

        // 場景若沒有 EventSystem，第一次使用時建立一個（Unity 的 UI 場景都有一個）
        public static EventSystem current
        {
            get
            {
                if (!s_Current) s_Current = new GameObject("EventSystem").AddComponent<EventSystem>();
                return s_Current;
            }
            set { s_Current = value; }
        }

        public GameObject currentSelectedGameObject { get { return m_Selected; } }

        /// <summary>
        /// Only stores the object. Unity also sends deselect and select events to the previous and
        /// the new selection.
        /// </summary>
        public void SetSelectedGameObject(GameObject selected) { m_Selected = selected; }

        protected override void OnEnable()
        {
            if (!s_Current) s_Current = this;
        }
    }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem) { }

        public Vector2 delta { get; set; }
        public Vector2 position { get; set; }
    }

    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerDownHandler { }
    public interface IPointerUpHandler { }
    public interface IPointerExitHandler { }
    public interface IBeginDragHandler { }
    public interface IDragHandler { }
    public interface IEndDragHandler { }
    public interface IDropHandler { }
}
