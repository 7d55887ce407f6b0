// Stand-in for UnityEngine.Transform and RectTransform: the parent/child tree in order, local and
// world position (world = parent's world + local, scaled by the parents' scale; rotation is kept
// but not applied), and Find, which creates the objects of a path that are missing.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> m_Children = new List<Transform>();
        Transform m_Parent;
        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Quaternion localRotation { get; set; } = Quaternion.identity;

        public Transform parent { get => m_Parent; set => SetParent(value, true); }
        public Transform root { get { Transform t = this; while (t.m_Parent != null) t = t.m_Parent; return t; } }
        public int childCount => m_Children.Count;
        public Transform GetChild(int index) => m_Children[index];
        public IEnumerator GetEnumerator() => m_Children.ToArray().GetEnumerator();
        public int GetSiblingIndex() => m_Parent == null ? 0 : m_Parent.m_Children.IndexOf(this);
        public void SetSiblingIndex(int index)
        {
            if (m_Parent == null) return;
            m_Parent.m_Children.Remove(this);
            m_Parent.m_Children.Insert(Mathf.Clamp(index, 0, m_Parent.m_Children.Count), this);
        }
        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        Vector3 ParentScale => m_Parent == null ? Vector3.one : m_Parent.lossyScale;
        public Vector3 lossyScale { get { Vector3 p = ParentScale, s = localScale; return new Vector3(p.x * s.x, p.y * s.y, p.z * s.z); } }
        public Vector3 position
        {
            get
            {
                if (m_Parent == null) return localPosition;
                Vector3 p = m_Parent.position, s = m_Parent.lossyScale, l = localPosition;
                return p + new Vector3(l.x * s.x, l.y * s.y, l.z * s.z);
            }
            set
            {
                if (m_Parent == null) { localPosition = value; return; }
                Vector3 d = value - m_Parent.position, s = m_Parent.lossyScale;
                localPosition = new Vector3(Div(d.x, s.x), Div(d.y, s.y), Div(d.z, s.z));
            }
        }
        static float Div(float a, float b) => b == 0 ? 0 : a / b;
        public Quaternion rotation
        {
            get => m_Parent == null ? localRotation : m_Parent.rotation * localRotation;
            // Here the world rotation is stored as the local one, whatever the parent; Unity
            // converts it through the parent's rotation.
            set => localRotation = value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
        public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);
        /// <summary>
        /// This stub ignores both arguments; Unity turns the transform so its forward axis points
        /// at worldPosition.
        /// </summary>
        public void LookAt(Vector3 worldPosition, Vector3 worldUp) { }

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (newParent == m_Parent) return;
            GameObject go = gameObject;
            bool wasActive = go.activeInHierarchy;
            Vector3 world = position;
            SceneData scene = go.Scene;
            if (m_Parent != null) m_Parent.m_Children.Remove(this);
            m_Parent = newParent;
            if (newParent != null) newParent.m_Children.Add(this);
            else go.m_Scene = scene;
            if (worldPositionStays) position = world;
            if (go.IsLive && wasActive != go.activeInHierarchy)
            {
                if (wasActive) Engine.Deactivate(go); else Engine.Activate(go);
            }
        }

        /// <summary>The child at the path, created (with the objects before it) when it is missing.</summary>
        public Transform Find(string n)
        {
            // Unity's Transform.Find returns null when a part of the path is missing; this stub
            // creates the missing parts.
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = t.Child(part);
                if (next == null)
                {
                    var go = new GameObject(part, gameObject.m_IsAsset || !gameObject.IsLive);
                    next = go.transform;
                    next.SetParent(t, false);
                }
                t = next;
            }
            return t;
        }
        internal Transform FindExisting(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
                if ((t = t.Child(part)) == null) return null;
            return t;
        }
        Transform Child(string part) => part == ".." ? m_Parent : m_Children.Find(c => c.name == part);
    }

    public class RectTransform : Transform
    {
        public enum Axis { Horizontal, Vertical }
        public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
        public Vector3 anchoredPosition3D { get => localPosition; set => localPosition = value; }
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        /// <summary>
        /// Only sizeDelta and pivot are used; in Unity the size follows sizeDelta only when both
        /// anchors coincide.
        /// </summary>
        public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);
        public void SetSizeWithCurrentAnchors(Axis axis, float size) =>
            sizeDelta = axis == Axis.Horizontal ? new Vector2(size, sizeDelta.y) : new Vector2(sizeDelta.x, size);
    }
}
