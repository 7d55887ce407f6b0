/*
 * Counts dt down and, once below zero, activates co and removes only this component.
 */
using UnityEngine;

public class delayEn : MonoBehaviour {

    public float dt;
    public GameObject co;
	void Update () {
        dt -= Time.deltaTime;
        if (dt < 0)
        {
            co.SetActive(true);
            Destroy(this);
        }
    }
}
