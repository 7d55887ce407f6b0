/*
 * Scatters each part with a random kick, then pulls it into target and destroys parts as they
 * arrive; arriveOpenGo is activated once all have arrived.
 */
using System.Collections.Generic;
using UnityEngine;


class movpart
{
    GameObject pa;
    Vector3 ve;
    GameObject target;
    AnimationCurve Gavcur;
    float stdelay;
    bool arrive;
    float gav;
    float destime;
    public movpart(GameObject gameObject, GameObject tar, AnimationCurve gavcur, float randomForce = 12f, float upForce = 8f)
    {
        pa = gameObject;
        // The kick is a random point within randomForce plus upForce upward. It is added each
        // frame and decayed by 0.95, without scaling by frame time.
        ve = Random.insideUnitCircle * randomForce + Vector2.up * upForce;
        target = tar;
        Gavcur = gavcur;
    }

    internal bool move()
    {
        if (stdelay > 0)
        {
            stdelay -= Time.deltaTime;
            return false;
        }
        if (arrive)
            return arrive;
        pa.transform.position = pa.transform.position + ve;
        ve *= 0.95f;
        gav += Time.deltaTime;
        // The pull step is the curve value at the time since start, used as a per-frame distance.
        pa.transform.position = Vector3.MoveTowards(pa.transform.position, target.transform.position, Gavcur.Evaluate(gav));
        // Arrival is within 1 unit, and later calls return true without touching the destroyed
        // object.
        if ((pa.transform.position - target.transform.position).sqrMagnitude < 1)
        {
            arrive = true;
            Object.Destroy(pa,0.01f);
        }
        return arrive;
    }
}
public class drainSp : MonoBehaviour
{

    public GameObject target;
    public GameObject[] parts;
    public AnimationCurve Gav;
    List<movpart> ml = new List<movpart>();
    public float randomForce = 12f;
    public float upForce = 8f;
    public GameObject arriveOpenGo;
    void Start()
    {
        for (int i = 0; i < parts.Length; i++)
        {
            parts[i].transform.localPosition = Vector3.zero;
            ml.Add(new movpart(parts[i], target, Gav,  randomForce, upForce));
        }
    }

    void Update()
    {
        bool flg = true;
        for (int i = 0; i < ml.Count; i++)
        {
            // flg stays true only if every part has arrived; with no parts it is true at once.
            flg &= ml[i].move();
        }
        if (arriveOpenGo && flg)
            arriveOpenGo.SetActive(true);
    }
}
