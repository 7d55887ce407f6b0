/*
 * Toggles the sprite's vertical flip every frame, so it alternates each frame.
 */
using UnityEngine;

public class loopFlip : MonoBehaviour
{
    public SpriteRenderer sp;
    void Update()
    {
        sp.flipY = !sp.flipY;
    }
}
