// Stand-in for Unity's UI scrolling and layout (UnityEngine.UI): ScrollRect takes drags and raises
// onValueChanged; the layout components keep their values and lay nothing out.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2> { }

        ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();
        Scrollbar m_VerticalScrollbar;
        bool m_Dragging;
        Vector2 m_Offset;

        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;
        public ScrollRectEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }
        /// <summary>Unset, the child "Scrollbar Vertical" of Unity's default Scroll View.</summary>
        public Scrollbar verticalScrollbar
        {
            get => m_VerticalScrollbar != null ? m_VerticalScrollbar : m_VerticalScrollbar = transform.Find("Scrollbar Vertical").GetComponent<Scrollbar>();
            set => m_VerticalScrollbar = value;
        }

        public virtual void OnBeginDrag(PointerEventData eventData) => m_Dragging = IsActive();
        /// <summary>No content is laid out, so the value handed on is the distance dragged along the enabled axes.</summary>
        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!m_Dragging || !IsActive()) return;
            m_Offset += new Vector2(horizontal ? eventData.delta.x : 0f, vertical ? eventData.delta.y : 0f);
            m_OnValueChanged.Invoke(m_Offset);
        }
        public virtual void OnEndDrag(PointerEventData eventData) => m_Dragging = false;
    }

    public class LayoutElement : UIBehaviour
    {
        public virtual float preferredWidth { get; set; } = -1f;
        public virtual float preferredHeight { get; set; } = -1f;
    }

    public abstract class LayoutGroup : UIBehaviour
    {
        public abstract void SetLayoutVertical();
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public float spacing { get; set; }
    }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
        public override void SetLayoutVertical() { }
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
        public override void SetLayoutVertical() { }
    }

    public class GridLayoutGroup : LayoutGroup
    {
        public override void SetLayoutVertical() { }
    }
}
