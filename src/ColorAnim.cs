/*
 * Waits STtime seconds, then fades Graphic from its starting color to edcolor over dtime seconds
 * and removes this component. With justAlpha, only alpha changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorAnim : MonoBehaviour
{
    public Graphic Graphic;
    public Color edcolor;
    public float STtime;
    public float dtime;

    public bool justAlpha;
    // Use this for initialization

    Color stcolor;
    void Start()
    {
        stcolor = Graphic.color;
        if (justAlpha)
        {
            edcolor.r = stcolor.r;
            edcolor.g = stcolor.g;
            edcolor.b = stcolor.b;
        }
    }

    float t;
    float dt;
    // Update is called once per frame
    void Update()
    {
        t += Time.deltaTime;
        if (t > STtime)
        {
            dt += Time.deltaTime;

            // Color.Lerp clamps its factor, so the last frame lands exactly on edcolor.
            Graphic.color = Color.Lerp(stcolor, edcolor, dt / dtime);
            if (dt > dtime)
                Destroy(this);
        }


    }
}
