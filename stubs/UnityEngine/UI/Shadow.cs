// Stand-in for Unity's UI mesh effects (UnityEngine.UI): VertexHelper holds a triangle stream of
// UIVertex, and Shadow appends an offset, recoloured copy. Nothing renders, so no mesh is built.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class VertexHelper
    {
        readonly List<UIVertex> m_Stream = new List<UIVertex>();
        public void Clear() => m_Stream.Clear();
        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            stream.AddRange(m_Stream);
        }
        public void AddUIVertexTriangleStream(List<UIVertex> verts) => m_Stream.AddRange(verts);
    }

    public interface IMeshModifier
    {
        void ModifyMesh(VertexHelper verts);
    }

    public abstract class BaseMeshEffect : UIBehaviour, IMeshModifier
    {
        public abstract void ModifyMesh(VertexHelper vh);
    }

    public class Shadow : BaseMeshEffect
    {
        protected Shadow() { }
        public Color effectColor { get; set; } = new Color(0f, 0f, 0f, 0.5f);
        public Vector2 effectDistance { get; set; } = new Vector2(1f, -1f);

        public override void ModifyMesh(VertexHelper vh)
        {
            if (!IsActive()) return;
            var verts = new List<UIVertex>();
            vh.GetUIVertexStream(verts);
            ApplyShadow(verts, effectColor, 0, verts.Count, effectDistance.x, effectDistance.y);
            vh.Clear();
            vh.AddUIVertexTriangleStream(verts);
        }

        /// <summary>Appends an unchanged copy of verts[start..end), then moves that range by (x, y) and tints it.</summary>
        protected void ApplyShadow(List<UIVertex> verts, Color32 color, int start, int end, float x, float y)
        {
            for (int i = start; i < end; i++)
            {
                UIVertex v = verts[i];
                verts.Add(v);
                v.position = v.position + new Vector3(x, y, 0f);
                Color32 tint = color;
                tint.a = (byte)(tint.a * v.color.a / 255);
                v.color = tint;
                verts[i] = v;
            }
        }
    }
}
