/*
 * Moves the object from its starting local position along PopDir, scaled by PopHigh at the elapsed
 * time, and destroys it once DelayDes is passed.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopItem : MonoBehaviour
{
    public Vector3 PopDir;
    public AnimationCurve PopHigh;
    public float DelayDes;
    public Text linktext;

    Vector3 st;
    float time;

    void Start()
    {
        st = transform.localPosition;
    }

    void Update()
    {
        time += Time.deltaTime;
        if (time > DelayDes)
        {
            Destroy(gameObject);
            return;
        }
        transform.localPosition = st + PopDir * PopHigh.Evaluate(time);
    }
}
