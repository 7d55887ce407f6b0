/*
 * Draws a multi-direction outline under UI graphics by copying the vertex stream eight times: four
 * diagonal copies scaled by 0.707 and four axis-aligned copies at the full effectDistance.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 多重描边
/// </summary>
public class OutlineCircle : Shadow
{
    protected OutlineCircle() { }
    public override void ModifyMesh(VertexHelper vh)
    {
        if (!IsActive())
            return;

        var verts = ListPool<UIVertex>.Get();
        vh.GetUIVertexStream(verts);

        var start = 0;
        var end = 0;
        // The n != 0 && k != 0 test keeps only the four corners (±1,±1). 0.707 is about 1/√2, so
        // with effectDistance (2,2) each diagonal copy sits about (1.41,1.41) away, the same
        // distance from the glyph as the axis copies.
        for (var n = -1; n <= 1; ++n)
        {
            for (var k = -1; k <= 1; ++k)
            {
                if (n != 0 && k != 0)
                {
                    // Shadow.ApplyShadow recolors and offsets the range in place and appends an
                    // unmodified copy. Moving start to the previous end therefore shadows only the
                    // latest copy, and after eight passes the unshadowed vertices come last and
                    // draw over the outline.
                    start = end;
                    end = verts.Count;
                    ApplyShadow(verts, effectColor, start, verts.Count, n * effectDistance.x * 0.707f,
                        k * effectDistance.y * 0.707f);
                }
            }
        }
        start = end;
        end = verts.Count;
        ApplyShadow(verts, effectColor, start, verts.Count, -effectDistance.x, 0f);
        start = end;
        end = verts.Count;
        ApplyShadow(verts, effectColor, start, verts.Count, effectDistance.x, 0f);
        start = end;
        end = verts.Count;
        ApplyShadow(verts, effectColor, start, verts.Count, 0f, -effectDistance.y);
        start = end;
        end = verts.Count;
        ApplyShadow(verts, effectColor, start, verts.Count, 0f, effectDistance.y);
        vh.Clear();
        vh.AddUIVertexTriangleStream(verts);
        ListPool<UIVertex>.Release(verts);
    }
}
