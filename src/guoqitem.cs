/*
 * Holds a list entry's button, icon and highlight, and stores its index and sprite when
 * initialized.
 */
using UnityEngine;
using UnityEngine.UI;

public class guoqitem : MonoBehaviour
{
    public Button bu;
    public Image icon;
    public GameObject hiLight;
    internal int index;
    internal void 初始化(Sprite item, int i)
    {
        index = i;
        icon.sprite = item;
    }
}
