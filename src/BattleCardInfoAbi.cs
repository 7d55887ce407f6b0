/*
 * A battle card's ability panel: Show activates it and fills in the icon, text and background,
 * while hide deactivates it.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleCardInfoAbi : MonoBehaviour
{
    public Image bg;
    public Image icon;
    public Text info;
    public Sprite 先攻精灵;
    public Sprite 践踏精灵;
    public Sprite 护甲精灵;
    public Sprite 辟邪精灵;
    public Sprite 回命精灵;
    public Sprite 沉默精灵;
    public Sprite 连击精灵;
    public Sprite 协战精灵;
    public Sprite 守军精灵;
    public Sprite 传承精灵;
    internal void hide()
    {
        this.gameObject.SetActive(false);
    }
    /// <summary>
    /// bg, icon and info must be assigned in the inspector before Show runs, or it throws.
    /// </summary>
    internal void Show(Sprite 精灵, string v,Sprite bgs)
    {
        this.gameObject.SetActive(true);
        icon.sprite = 精灵;
        info.text = v;
        bg.sprite = bgs;
    }
}
