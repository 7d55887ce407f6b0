/*
 * 初始化 launches obj from pos to apos along flycurv over flytime. The ball then grows from 0.6 to
 * 1.2 and fades out over 0.2 seconds before the object is destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class manafly : MonoBehaviour
{
    public GameObject obj;
    public SpriteRenderer manaball;
    public AnimationCurve flycurv;
    public float flytime;
    Vector3 endpos;
    Vector3 arivepos;
    void Update()
    {
    }
    public void 初始化(Vector2 pos, Vector2 apos)
    {
        endpos = pos;
        arivepos = apos;
        // The start keeps this object's depth, while apos comes from a Vector2 with depth 0, so
        // obj also moves in z during the flight.
        endpos.z = transform.position.z;
        StartCoroutine(fly());
    }
    IEnumerator fly()
    {
        float dt = 0;
        while (dt < flytime)
        {
            obj.transform.position = Vector3.Lerp(endpos, arivepos, flycurv.Evaluate(dt / flytime));
            dt += Time.deltaTime;
            yield return 0;
        }
        obj.transform.position = arivepos;
        StartCoroutine(end());
    }

    IEnumerator end()
    {
        float dt = 0;

        while (dt < 0.2f)
        {
            manaball.transform.localScale = Vector3.one * Mathf.Lerp(0.6f, 1.2f, dt * 5);
            manaball.color =Color.Lerp(Color.white, Color.clear, dt * 5);
            dt += Time.deltaTime;
            yield return 0;
        }
        Destroy(gameObject);
    }
}
