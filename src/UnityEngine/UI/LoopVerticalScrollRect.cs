/*
 * Vertical form of LoopScrollRect: it measures items by preferred height plus spacing and works on
 * the y axis with directionSign -1. UpdateItems adds or removes a cell at each edge by comparing
 * viewport and content bounds. Awake logs an error when the content's GridLayoutGroup uses a
 * constraint other than a fixed column count.
 */
using UnityEngine.UI;

namespace UnityEngine.UI
{
    public class LoopVerticalScrollRect : LoopScrollRect
    {
        protected override float GetSize(RectTransform item)
        {
            // Spacing is included so that adding or removing an item moves the content by its
            // height plus the gap.
            return LayoutUtility.GetPreferredHeight(item) + contentSpacing;
        }

        protected override float GetDimension(Vector2 vector)
        {
            return vector.y;
        }

        protected override Vector2 GetVector(float value)
        {
            return new Vector2(0, value);
        }

        protected override void Awake()
        {
            base.Awake();

            directionSign = -1;

            var grid = content.GetComponent<GridLayoutGroup>();
            if (grid != null && grid.constraint != GridLayoutGroup.Constraint.FixedColumnCount)
            {
                Debug.LogError("[LoopHorizontalScrollRect] unsupported GridLayoutGroup constraint");
            }
        }

        protected override bool UpdateItems(Bounds viewBounds, Bounds contentBounds)
        {
            bool changed = false;
            // The 1-unit tolerance adds a bottom cell once the content's bottom edge is no more
            // than a unit below the viewport's.
            if (viewBounds.min.y < contentBounds.min.y + 1)
            {
                // add bottom
                var size = NewItemAtEnd();
                if (size > 0)
                {
                    // Threshold grows to 110% of the largest item added, e.g. a 100-high row makes
                    // it 110. A removed row then cannot immediately need re-adding, which stops
                    // add and remove from alternating.
                    if (threshold < size)
                    {
                        threshold = size * 1.1f;
                    }
                    changed = true;
                }
            }
            else if (viewBounds.min.y > contentBounds.min.y + threshold)
            {
                //remove bottom
                var size = DeleteItemAtEnd();
                if (size > 0)
                    changed = true;
            }

            // The top edge is checked separately from the bottom, so one call can change both
            // ends.
            if (viewBounds.max.y > contentBounds.max.y - 1)
            {
                // add top
                var size = NewItemAtStart();
                if (size > 0)
                {
                    if (threshold < size)
                    {
                        threshold = size * 1.1f;
                    }
                    changed = true;
                }
            }
            else if (viewBounds.max.y < contentBounds.max.y - threshold)
            {
                // remove top
                var size = DeleteItemAtStart();
                if (size > 0)
                    changed = true;
            }
            // True when any cell was added or removed during this call.
            return changed;
        }
    }
}
