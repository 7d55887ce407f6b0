/*
 * Steps through two parallel lists, reward type and amount, showing one reward per call of 显示奖励弹窗
 * with a matching icon and an "X" amount label. Each call hides the box first and then shows the
 * next entry, so the box is visible only while entries remain and their types are recognized.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;

public class BonusMessageBox : MonoBehaviour
{
    public Image AwardIcon;
    public Text AwardText;
    public Button OkBtn;
    int rewardIndex;
    [HideInInspector]
    public List<int> 奖励类型列表 = new List<int>();
    [HideInInspector]
    public List<int> 奖励数量列表 = new List<int>();
    /// <summary>
    /// Cleared once the lists run out or an unrecognized type appears; from then on every call only
    /// hides the box.
    /// </summary>
    bool IsContinue = true;

    public void 显示奖励弹窗()
    {
        gameObject.SetActive(false);
        if (IsContinue)
        {
            // The end test uses 奖励数量列表's count, so 奖励类型列表 needs at least as many entries. With two
            // entries, calls one and two show them and call three stops.
            if (rewardIndex == this.奖励数量列表.Count)
            {
                IsContinue = false;
            }
            else
            {
                switch ((奖励类型)this.奖励类型列表[rewardIndex])
                {
                    case 奖励类型.金币:
                        IsContinue = true;
                        break;

                    case 奖励类型.粉尘:
                        IsContinue = true;
                        break;

                    case 奖励类型.钻石:
                        IsContinue = true;
                        break;

                    case 奖励类型.活跃度:
                        IsContinue = true;
                        break;

                    default:
                        IsContinue = false;
                        break;
                }
                显示奖励(this.奖励类型列表[rewardIndex], this.奖励数量列表[rewardIndex], IsContinue);
                rewardIndex++;
            }
        }
    }

    void 显示奖励(int type, int num, bool isShow)
    {
        AwardText.text = "X" + num.ToString();
        switch ((奖励类型)type)
        {
            case 奖励类型.金币:
                AwardIcon.sprite = CustomResources.GetSpriteByName("UI/img_gold");
                break;

            case 奖励类型.粉尘:
                AwardIcon.sprite = CustomResources.GetSpriteByName("UI/shop_img_fenchen");
                break;

            case 奖励类型.钻石:
                AwardIcon.sprite = CustomResources.GetSpriteByName("UI/shop_img_diamond");
                break;

            case 奖励类型.活跃度:
                AwardIcon.sprite = CustomResources.GetSpriteByName("UI/img_active");
                break;
        }

        // IsContinue here equals the isShow passed in, so an unrecognized type leaves the box
        // hidden.
        if (IsContinue)
        {
            gameObject.SetActive(isShow);
        }
    }
}
