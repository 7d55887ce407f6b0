/*
 * Fixes the line ends at Start from two objects, then each frame steps the material's _texoff
 * through 0, 1/3 and 2/3 and grows _long by 4 per second.
 */
using UnityEngine;

public class LightingLine : MonoBehaviour
{
    public Material ma;
    public LineRenderer line;
    public GameObject stpos;
    public GameObject edpos;
    int n;
    float dt;
    void Start()
    {
        ma.SetFloat("_texoff", 0);
        ma.SetFloat("_long", 0);
        line.SetPosition(0, stpos.transform.position);
        line.SetPosition(1, edpos.transform.position);
    }

    void Update()
    {
        n++;
        if (n > 2) n = 0;
        ma.SetFloat("_texoff", 0.33333f * n);
        dt += Time.deltaTime * 4;
        ma.SetFloat("_long", dt);
    }
}
