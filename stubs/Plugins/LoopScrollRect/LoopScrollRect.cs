// Stand-in for LoopScrollRect (early version, cells from MarchingBytes.EasyObjectPool): builds, fills and recycles the cells of a scroll list
using System;
using MarchingBytes;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class LoopScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public string prefabPoolName;
        public int totalCount;
        public float threshold = 0;
        public Action<PointerEventData> beginDragCommand;
        public Action<PointerEventData> endDragCommand;

        protected int directionSign = 0;
        protected int itemTypeStart = 0;
        protected int itemTypeEnd = 0;

        [SerializeField]
        private RectTransform m_Content;
        public RectTransform content { get { return m_Content; } set { m_Content = value; } }

        [SerializeField]
        private bool m_Inertia = true;
        public bool inertia { get { return m_Inertia; } set { m_Inertia = value; } }

        /// <summary>
        /// Plain values in this stub that move nothing; in the plugin, setting them scrolls the
        /// content.
        /// </summary>
        public Vector2 velocity { get; set; }
        public float verticalNormalizedPosition { get; set; }

        // 替身不排版，格子之間沒有間距
        protected float contentSpacing { get { return 0f; } }

        protected abstract float GetSize(RectTransform item);
        protected abstract float GetDimension(Vector2 vector);
        protected abstract Vector2 GetVector(float value);
        protected abstract bool UpdateItems(Bounds viewBounds, Bounds contentBounds);

        public void ClearCells()
        {
            itemTypeStart = 0;
            itemTypeEnd = 0;
            totalCount = 0;
            ReturnAllCells();
        }

        /// <summary>
        /// With empty bounds FillCells grows both ends, so the offset only sets where filling
        /// starts: with totalCount 10 and offset 4, cells 4 to 9 and 3 down to 0 are all built; the
        /// plugin builds only what fills the view from the offset.
        /// </summary>
        public void RefillCells(int offset = 0)
        {
            ReturnAllCells();
            itemTypeStart = offset;
            itemTypeEnd = offset;
            FillCells();
        }

        protected float NewItemAtStart()
        {
            if (itemTypeStart <= 0)
                return 0;
            RectTransform item = InstantiateNextItem(itemTypeStart - 1);
            if (item == null)
                return 0;
            itemTypeStart--;
            item.SetAsFirstSibling();
            return GetSize(item);
        }

        protected float DeleteItemAtStart()
        {
            if (itemTypeEnd <= itemTypeStart)
                return 0;
            RectTransform item = content.GetChild(0).GetComponent<RectTransform>();
            float size = GetSize(item);
            EasyObjectPool.Find(prefabPoolName).ReturnObjectToPool(item.gameObject);
            itemTypeStart++;
            return size;
        }

        protected float NewItemAtEnd()
        {
            if (itemTypeEnd >= totalCount)
                return 0;
            RectTransform item = InstantiateNextItem(itemTypeEnd);
            if (item == null)
                return 0;
            itemTypeEnd++;
            return GetSize(item);
        }

        protected float DeleteItemAtEnd()
        {
            if (itemTypeEnd <= itemTypeStart)
                return 0;
            RectTransform item = content.GetChild(content.childCount - 1).GetComponent<RectTransform>();
            float size = GetSize(item);
            EasyObjectPool.Find(prefabPoolName).ReturnObjectToPool(item.gameObject);
            itemTypeEnd--;
            return size;
        }

        RectTransform InstantiateNextItem(int itemIdx)
        {
            EasyObjectPool pool = EasyObjectPool.Find(prefabPoolName);
            if (pool == null)
                return null;
            RectTransform item = pool.GetObjectFromPool(prefabPoolName).GetComponent<RectTransform>();
            item.SetParent(content, false);
            item.gameObject.SetActive(true);
            item.SendMessage("ScrollCellIndex", itemIdx);
            return item;
        }

        void ReturnAllCells()
        {
            EasyObjectPool pool = EasyObjectPool.Find(prefabPoolName);
            if (pool == null)
                return;
            for (int i = content.childCount - 1; i >= 0; i--)
                pool.ReturnObjectToPool(content.GetChild(i).gameObject);
        }

        // 替身不排版：視窗與內容的範圍都是空的，每一格都算在視窗內，所以一直補格子到 totalCount 為止
        void FillCells()
        {
            int start, end;
            do
            {
                start = itemTypeStart;
                end = itemTypeEnd;
                UpdateItems(new Bounds(), new Bounds());
            }
            while (start != itemTypeStart || end != itemTypeEnd);
        }

        protected virtual void LateUpdate()
        {
            FillCells();
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (beginDragCommand != null)
                beginDragCommand(eventData);
        }

        /// <summary>
        /// Does nothing in this stub, so a drag never moves the content; the plugin scrolls it with
        /// the pointer.
        /// </summary>
        public virtual void OnDrag(PointerEventData eventData)
        {
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
            if (endDragCommand != null)
                endDragCommand(eventData);
        }
    }
}
