// Stand-in for Unity's rendering, animation and audio components (UnityEngine): they keep their
// values and draw or play nothing. The camera maps screen to world as an orthographic one does.
using System;
using System.Collections.Immutable;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        ImmutableDictionary<string, object> m_Parameters = ImmutableDictionary<string, object>.Empty;
        void Set(string name, object value) => m_Parameters = m_Parameters.SetItem(name, value);

        /// <summary>Stays set: no state machine runs to consume it.</summary>
        public void SetTrigger(string name) => Set(name, true);
        public void ResetTrigger(string name) => Set(name, false);
        public void SetBool(string name, bool value) => Set(name, value);
        public bool GetBool(string name) => m_Parameters.TryGetValue(name, out object v) && v is bool b && b;
        public void SetInteger(string name, int value) => Set(name, value);
        public void Play(string stateName) { }
        public void Play(string stateName, int layer) { }
        public void Play(string stateName, int layer, float normalizedTime) { }
    }

    public class Animation : Behaviour { }

    public class ParticleSystem : Component
    {
        public uint randomSeed { get; set; }
        public void Play() { }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public void Play() { }
        public void Stop() { }
        public void PlayOneShot(AudioClip clip) { }
    }

    public class AudioListener : Behaviour
    {
        public static bool pause { get; set; }
        public static float volume { get; set; } = 1f;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;

        /// <summary>Screen pixels to world units of an orthographic camera at this transform; z is the distance in front.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unitsPerPixel = 2f * orthographicSize / Screen.height;
            Vector3 p = transform.position;
            return new Vector3(p.x + (position.x - Screen.width / 2f) * unitsPerPixel,
                p.y + (position.y - Screen.height / 2f) * unitsPerPixel, p.z + position.z);
        }
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
    }

    public class Renderer : Component
    {
        Material m_Material;
        public bool enabled { get; set; } = true;
        public Material material
        {
            get => m_Material != null ? m_Material : m_Material = new Material { name = name + " (Instance)" };
            set => m_Material = value;
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Color color { get; set; } = Color.white;
        public Sprite sprite { get; set; }
        public bool flipY { get; set; }
    }

    public class LineRenderer : Renderer
    {
        Vector3[] m_Positions = new Vector3[2];
        public void SetPosition(int index, Vector3 position)
        {
            if (index >= m_Positions.Length) Array.Resize(ref m_Positions, index + 1);
            m_Positions[index] = position;
        }
        public Vector3 GetPosition(int index) => m_Positions[index];
    }

    public static class GL
    {
        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor) { }
    }

    public static class RectTransformUtility
    {
        /// <summary>A screen point in the rectangle's local space: through the camera, or as world pixels when there is none (an overlay canvas).</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 world = cam == null ? (Vector3)screenPoint : cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, 0f));
            Vector3 d = world - rect.position, s = rect.lossyScale;
            localPoint = new Vector2(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y);
            return true;
        }
    }
}
