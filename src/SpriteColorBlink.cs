/*
 * While On, ping-pongs the color of a UI Graphic, or else a SpriteRenderer, between stColor and
 * edColor over delay seconds each way.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpriteColorBlink : MonoBehaviour
{
    Graphic SP;
    SpriteRenderer SR;
    bool on;
    public Color stColor;
    public Color edColor;
    public float delay;

    bool isadd = true;
    float d;
    public bool On { get => on; set {
            if (on == value)
                return;
            // Switching off clears a Graphic's color; a SpriteRenderer keeps its last color.
            if (SP && !value)
                SP.color = Color.clear;
            on = value;
        } }

    // Use this for initialization
    void Start()
    {
        SP = GetComponent<Graphic>();
        if (SP == null)
            SR = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        if (!On)
            return;
        d +=isadd? Time.deltaTime:-Time.deltaTime;
        // Leaving 0 to delay flips the direction and clamps d; e.g. with delay 1 the color rises
        // for one second and then falls.
        if (d<0||d>delay)
        {
            isadd = !isadd;
            d = Mathf.Clamp(d, 0, delay);
        }
        if (SP != null)
            SP.color = Color.Lerp(stColor, edColor, d / delay);
        else
            SR.color = Color.Lerp(stColor, edColor, d / delay);
    }

    /// <summary>
    /// Restarts from stColor; a dee of zero or less keeps the current delay.
    /// </summary>
    internal void 渐变(Color c1, Color c2, float dee = -1)
    {
        if (dee > 0)
            delay = dee;
        enabled = true;
        isadd = true;
        d = 0;
        On = true;
        stColor = c1;
        edColor = c2;

    }
}
