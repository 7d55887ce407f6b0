// Stand-in for Unity's asset and value types (UnityEngine): blank Sprite, Texture, Shader, AudioClip
// and TextAsset; Material keeps its shader and float properties; AnimationCurve evaluates by
// straight lines between its keys; UIVertex and TextAnchor for the UI stand-in.
using System;
using System.Collections.Immutable;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
    }

    /// <summary>No art is loaded: every sprite is a blank 100x100 one, its pivot in the centre (in pixels).</summary>
    public sealed class Sprite : Object
    {
        public Rect rect => new Rect(0f, 0f, 100f, 100f);
        public Vector2 pivot => new Vector2(50f, 50f);
    }

    public class Texture : Object { }
    public class Texture2D : Texture { }
    public sealed class Shader : Object { }
    public sealed class AudioClip : Object { }

    public class TextAsset : Object
    {
        internal byte[] m_Bytes = new byte[0];
        public byte[] bytes => m_Bytes;
        public string text => new StreamReader(new MemoryStream(m_Bytes), Encoding.UTF8, true).ReadToEnd();
    }

    public class Material : Object
    {
        ImmutableDictionary<string, float> m_Floats = ImmutableDictionary<string, float>.Empty;
        public Shader shader { get; set; }
        public void SetFloat(string name, float value) => m_Floats = m_Floats.SetItem(name, value);
        public float GetFloat(string name) => m_Floats.TryGetValue(name, out float v) ? v : 0f;
    }

    public struct Keyframe
    {
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
        public float time { get; set; }
        public float value { get; set; }
    }

    [Serializable]
    public class AnimationCurve
    {
        public AnimationCurve() : this(new Keyframe[0]) { }
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
        public Keyframe[] keys { get; set; }

        /// <summary>The value at a time, on the straight line between the keys around it; the end values outside them.</summary>
        public float Evaluate(float time)
        {
            Keyframe[] k = keys;
            if (k.Length == 0) return 0f;
            if (time <= k[0].time) return k[0].value;
            for (int i = 1; i < k.Length; i++)
                if (time <= k[i].time)
                {
                    float span = k[i].time - k[i - 1].time;
                    return span <= 0f ? k[i].value : k[i - 1].value + (k[i].value - k[i - 1].value) * (time - k[i - 1].time) / span;
                }
            return k[k.Length - 1].value;
        }
    }
}
