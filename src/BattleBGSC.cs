/*
 * Scales the background to cover the screen: at 16:9 it is 190 on every axis, and other aspects
 * stretch only the axis that falls short.
 */
using UnityEngine;

public class BattleBGSC : MonoBehaviour {

    readonly float sc = 1.7777778f;

    void Start()
    {
        var fd = Screen.currentResolution.width / (float)Screen.currentResolution.height;
        // Example: 2560×1080 gives fd ≈ 2.370, so the x scale is 190 × 2.370 / 1.778 ≈ 253.3.
        if(fd>sc)
        {
            transform.localScale = 190 * new Vector3(fd / sc, 1, 1);
        }
        else
        {
            transform.localScale = 190 * new Vector3(1, sc / fd, 1);
        }     
    }
}
