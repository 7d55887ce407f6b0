/*
 * Floating label that shows the gap between two attack values with an up or down icon, and
 * destroys itself 1.5 seconds after Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class DeckAttackValue : MonoBehaviour
{

    public Text attackValueText;
    public Image Icon;
    // Use this for initialization
    void Start()
    {
        Destroy(this.gameObject, 1.5f);
    }

    public void Init(int mAttackValue,int attackValue)
    {
        // Example: 12 and 15 shows 3 with the up icon, and 15 and 12 shows 3 with the down icon.
        // Equal values show 0 and hide the icon.
        attackValueText.text = Mathf.Abs(mAttackValue-attackValue)+"";
        if (mAttackValue<attackValue)
        {
            Icon.sprite = CustomResources.GetSpriteByName("UI/battle_img_up");
            Icon.gameObject.SetActive(true);
        }
        else if (mAttackValue > attackValue)
        {
            Icon.sprite = CustomResources.GetSpriteByName("UI/battle_img_down");
            Icon.gameObject.SetActive(true);

        }
        else if(mAttackValue == attackValue)
        {
            Icon.gameObject.SetActive(false);
        }
    }
}
