/*
 * Shows a boss image loaded with the card id itself as the sprite name, and on click asks
 * WarMap.Instance to show that card's info.
 */
using UnityEngine;
using UnityEngine.UI;

public class BossIcon : MonoBehaviour {
    public Image imageIcon;

    public int card_id;
    // Use this for initialization
    void Start() {

    }

    public void IconOnClick() {
        WarMap.Instance.ShowCardInfo(card_id);
    }


    /// <summary>
    /// 重设图片
    /// </summary>
    /// <param name="CardId"></param>
    public void Refresh(int CardId) {
        card_id = CardId;

        imageIcon.sprite = CustomResources.GetSpriteByName(CardId.ToString());
        imageIcon.SetNativeSize();
    }
}
