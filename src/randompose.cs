/*
 * At Start, shifts the local position by random amounts within plus or minus xd and yd.
 */
using UnityEngine;

public class randompose : MonoBehaviour {
    public float xd;
    public float yd;
	// Use this for initialization
	void Start () {
        var dx = Random.Range(-xd, xd);
        var dy = Random.Range(-yd, yd);
        transform.localPosition += new Vector3(dx, dy);
    }
}
