// Stand-in for Unity's UI graphics (UnityEngine.UI): Graphic, MaskableGraphic, Text and Image keep
// their values and draw nothing.
using System.Text.RegularExpressions;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        static Material s_DefaultGraphicMaterial;
        Material m_Material;

        public virtual Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;
        public RectTransform rectTransform => transform as RectTransform;
        public virtual Material material
        {
            get => m_Material != null ? m_Material : s_DefaultGraphicMaterial ??= new Material { name = "Default UI Material" };
            set => m_Material = value;
        }
        public virtual void SetNativeSize() { }
        /// <summary>Unity fades the rendered tint, not <see cref="color"/>; nothing is rendered here.</summary>
        public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha) { }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        static readonly Regex s_RichTags = new Regex("</?(b|i|color|size|material|quad)(=[^>]*)?>");
        string m_Text = "";

        public virtual string text { get => m_Text; set => m_Text = value ?? ""; }
        public int fontSize { get; set; } = 14;
        public TextAnchor alignment { get; set; } = TextAnchor.UpperLeft;

        /// <summary>Estimated without a font: a full-width character is fontSize wide, others half that.</summary>
        public virtual float preferredWidth
        {
            get
            {
                float widest = 0;
                foreach (string line in s_RichTags.Replace(text, "").Split('\n'))
                {
                    float w = 0;
                    // Unity measures the font's glyphs. Here "ab" at fontSize 14 is 14 wide,
                    // whatever the font.
                    foreach (char c in line) w += c >= 0x2E80 ? fontSize : fontSize * 0.5f;
                    if (w > widest) widest = w;
                }
                return widest;
            }
        }
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
        public override void SetNativeSize()
        {
            if (sprite != null) rectTransform.sizeDelta = sprite.rect.size;
        }
    }
}
