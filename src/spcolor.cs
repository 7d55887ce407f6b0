/*
 * After delay seconds, fades the sprite from stcolor to edcolor over time seconds. At Start it
 * removes itself if there is no SpriteRenderer or time is not positive.
 */
using UnityEngine;

public class spcolor : MonoBehaviour
{
    public float delay;
    public float time;
    public Color stcolor;
    public Color edcolor;
    SpriteRenderer sp;
    float tottime;
    void Start()
    {
        sp = GetComponent<SpriteRenderer>();
        tottime = time;
        if (sp == null || tottime <= 0)
        {
            Destroy(this);
            return;
        }
    }

    void Update()
    {
        if (delay > 0)
        {
            delay -= Time.deltaTime;
            return;
        }
        sp.color = Color.Lerp(edcolor,stcolor, time / tottime);
        time -= Time.deltaTime;
        if (time <= 0)
            sp.color = edcolor;
    }
}
