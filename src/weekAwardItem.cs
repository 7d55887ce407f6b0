/*
 * Fills one row of the weekly rank reward table. The top three get a medal icon and title, and
 * other tiers get a rank range; gold, dust and one card reward follow.
 */
using UnityEngine;
using UnityEngine.UI;

public class weekAwardItem : MonoBehaviour
{

    public Image Icon;//排名图标
    public Text IconText; //冠亚季军text
    public Text 排名;
    public Text 金币;
    public Text 粉尘;
    public Image 卡牌;
    public Text 卡牌数量;
    void Start()
    {

    }

    public void Refresh(周赛排名奖励 Info, int 上个奖励名次 = 0)
    {
       
        switch (Info.最低名次)
        {
            case 1:
                this.IconText.text = LanguageTool.GetTextByKey("冠军");
                this.Icon.sprite = CustomResources.GetSpriteByName("UI/first");
                this.排名.enabled = false;
                break;

            case 2:
                this.IconText.text = LanguageTool.GetTextByKey("亚军");
                this.Icon.sprite = CustomResources.GetSpriteByName("UI/second");
                this.排名.enabled = false;
                break;
            case 3:
                this.IconText.text = LanguageTool.GetTextByKey("季军");
                this.Icon.sprite = CustomResources.GetSpriteByName("UI/third");
                this.排名.enabled = false;
                break;
            default:
                this.IconText.enabled = false;
                this.Icon.enabled = false;
                // The range starts just after the previous tier, so a previous tier of 10 and a
                // lowest rank of 20 give 11-20.
                this.排名.text = (上个奖励名次 + 1) + "-" + Info.最低名次;
                break;
        }

        this.金币.text = Info.金币.ToString();
        this.粉尘.text = Info.粉尘.ToString();
        // Orange cards take precedence over purple; with neither, the card image and count are
        // left unchanged.
        if (Info.橙卡 > 0)
        {
            this.卡牌.sprite = CustomResources.GetSpriteByName("UI/ck");
            this.卡牌数量.text = "X" + Info.橙卡;
        }
        else if (Info.紫卡 > 0)
        {
            this.卡牌.sprite = CustomResources.GetSpriteByName("UI/zk");
            this.卡牌数量.text = "X" + Info.紫卡;
        }
    }
}
