/*
 * Turns the object each frame so its up axis points along its movement since the last frame; it
 * skips frames without movement and the first frame.
 */
using UnityEngine;

public class moverota : MonoBehaviour
{
    Vector3 lastpos;
    void Update()
    {
        look();
        lastpos = transform.position;
    }

    void look()
    {
        if (lastpos == Vector3.zero || lastpos == transform.position)
            return;
        transform.LookAt(Vector3.forward * 9999 + transform.position, transform.position - lastpos);
        lastpos = transform.position;
    }
}
