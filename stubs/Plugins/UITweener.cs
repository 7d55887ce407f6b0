// Stand-in for the NGUI-style tween scripts (UITweener, EventDelegate, TweenScale/Position/Rotation/
// Color/Alpha). A tween plays while enabled: after delay it moves from->to (or back) over duration
// of game time, then sets its end value, disables itself and calls its onFinished delegates.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EventDelegate
{
    public delegate void Callback();

    readonly Callback m_Callback;
    EventDelegate(Callback callback) { m_Callback = callback; }

    public static void Add(List<EventDelegate> list, Callback callback)
    {
        if (!list.Exists(d => d.m_Callback == callback)) list.Add(new EventDelegate(callback));
    }

    public static void Remove(List<EventDelegate> list, Callback callback) => list.RemoveAll(d => d.m_Callback == callback);

    internal static void Execute(List<EventDelegate> list)
    {
        foreach (EventDelegate d in list.ToArray()) d.m_Callback();
    }
}

public abstract class UITweener : MonoBehaviour
{
    public float delay;
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    float m_Factor, m_Waited;
    bool m_Forward = true;

    /// <summary>Sets the value at factor 0 (from) to 1 (to).</summary>
    protected abstract void Apply(float factor);

    public void Play(bool forward = true) { m_Forward = forward; enabled = true; }
    public void PlayForward() => Play(true);
    public void PlayReverse() => Play(false);

    public void ResetToBeginning()
    {
        m_Factor = m_Forward ? 0f : 1f;
        m_Waited = 0f;
        Apply(m_Factor);
    }

    public void SetOnFinished(EventDelegate.Callback callback)
    {
        onFinished.Clear();
        EventDelegate.Add(onFinished, callback);
    }

    void Update()
    {
        float dt = Time.deltaTime;
        if (m_Waited < delay)
        {
            m_Waited += dt;
            if (m_Waited < delay) return;
            dt = m_Waited - delay;
        }
        float step = duration > 0f ? dt / duration : 1f;
        m_Factor = Mathf.Clamp01(m_Factor + (m_Forward ? step : -step));
        Apply(m_Factor);
        if (m_Forward ? m_Factor < 1f : m_Factor > 0f) return;
        m_Waited = 0f;
        enabled = false;
        EventDelegate.Execute(onFinished);
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one, to = Vector3.one;
    protected override void Apply(float factor) => transform.localScale = Vector3.Lerp(from, to, factor);
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;
    protected override void Apply(float factor) => transform.localPosition = Vector3.Lerp(from, to, factor);
}

public class TweenRotation : UITweener
{
    public Vector3 from, to;
    protected override void Apply(float factor) => transform.localRotation = Quaternion.Euler(Vector3.Lerp(from, to, factor));
}

/// <summary>Tweens the color of its Graphic, or else of its SpriteRenderer.</summary>
public class TweenColor : UITweener
{
    public Color from = Color.white, to = Color.white;

    protected override void Apply(float factor)
    {
        Color c = Color.Lerp(from, to, factor);
        Graphic graphic = GetComponent<Graphic>();
        if (graphic != null) graphic.color = c;
        else foreach (SpriteRenderer r in GetComponents<SpriteRenderer>()) r.color = c;
    }
}

/// <summary>Tweens the alpha of its Graphic's color.</summary>
public class TweenAlpha : UITweener
{
    public float from = 1f, to = 1f;

    protected override void Apply(float factor)
    {
        Graphic graphic = GetComponent<Graphic>();
        if (graphic == null) return;
        Color c = graphic.color;
        c.a = Mathf.Lerp(from, to, factor);
        graphic.color = c;
    }
}
