/*
 * Shows a card's sprite with that card's own scale and offset from DBtools.GetCardMod, and
 * forwards clicks with its id to WarMap.Instance.IconOnClick.
 */
using UnityEngine;
using UnityEngine.UI;

public class CardIcon : MonoBehaviour {
    public Image imageIcon;
    public Button button;

    public int card_id;

    // Use this for initialization
    void Start() {
    }

    /// <summary>
    /// 重设图片
    /// </summary>
    /// <param name="CardId"></param>
    public void Refresh(int CardId) {
        card_id = CardId;
        dCard cd = DBtools.GetCardMod(card_id);

        imageIcon.sprite = CustomResources.GetSpriteByName(cd.图片精灵);
        imageIcon.SetNativeSize();
        // ICON缩放比例 is added to 1, e.g. 0.2 gives scale 1.2 and 0 keeps the native size.
        imageIcon.transform.localScale = Vector3.one * (1.0f + cd.ICON缩放比例);

        imageIcon.transform.localPosition = new Vector3(cd.ICON偏移X, cd.ICON偏移Y, 0);
    }

    public void IconOnClick() {
        WarMap.Instance.IconOnClick(card_id);
    }
}
