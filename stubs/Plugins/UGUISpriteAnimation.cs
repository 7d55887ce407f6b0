// Stand-in for the uGUI frame-animation script UGUISpriteAnimation: headless there are no frames to
// draw, so Play only starts (enables) it.
using UnityEngine;

public class UGUISpriteAnimation : MonoBehaviour
{
    public void Play() => enabled = true;
}
