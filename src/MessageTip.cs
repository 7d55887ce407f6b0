/*
 * A pooled fading tip. Each time it is enabled it rewinds its position and alpha tweens, plays
 * them forward and restores full scale, so a reused instance animates from the start.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessageTip : MonoBehaviour
{
    public TweenPosition messageTweenPos;
    public TweenAlpha messageTweenAlpha;
    public Text tipText;

    void Awake()
    {
        messageTweenAlpha.SetOnFinished(HideMessageTip);
    }

    void OnEnable()
    {
        messageTweenAlpha.ResetToBeginning();
        messageTweenPos.ResetToBeginning();

        messageTweenAlpha.PlayForward();
        messageTweenPos.PlayForward();

        transform.localScale = Vector3.one;
    }

    void Start()
    {
    }

    public void HideMessageTip()
    {
    }
}
