/*
 * Shows a card's sprite, found by using the card id as the sprite name, and on click asks
 * PveTournament to show that card's details.
 */
using UnityEngine;
using UnityEngine.UI;

public class TourIcon : MonoBehaviour
{
    public Image imageIcon;
    public int card_id;
    void Start()
    {

    }

    public void IconOnClick()
    {
        PveTournament.Instance.ShowCardInfo(card_id);
    }

    public void RefreshCard(int Card)
    {
        card_id = Card;
        imageIcon.sprite = CustomResources.GetSpriteByName(Card.ToString());
        imageIcon.SetNativeSize();
    }

}
