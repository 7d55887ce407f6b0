/*
 * Plays rewards one at a time from the parallel rewardType and rewardNum lists, one entry per
 * ShowRerward call. Gold and dust show their amount and allow the next call to continue. Any other
 * type sets the text but leaves the object hidden and ends the sequence. For example, with gold,
 * dust and then another type, the calls show gold, show dust, then stop, and later calls do
 * nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;
using ProtoBuf;
using FistNet;

public class ActiveReward : MonoBehaviour
{
    public Image AwardIcon;
    public Text AwardText;

    private int rewardIndex;//奖励的索引码
    [HideInInspector]
    public List<int> rewardType = new List<int>();//奖励类型
    [HideInInspector]
    public List<int> rewardNum = new List<int>();//奖励数量
    private bool IsContinue = true;//是否继续向下播放
    //显示奖励
    public void ShowRerward()
    {
        // Hidden first, so a call that ends the sequence leaves nothing on screen.
        gameObject.SetActive(false);
        if (IsContinue)
        {
            if (rewardIndex == rewardNum.Count)
            {
                IsContinue = false;
            }
            else
            {
                switch ((奖励类型)rewardType[rewardIndex])
                {
                    case 奖励类型.金币:
                        IsContinue = true;
                        break;
                    case 奖励类型.粉尘:
                        IsContinue = true;
                        break;
                    default:
                        IsContinue = false;
                        break;
                }
                显示奖励(rewardType[rewardIndex], rewardNum[rewardIndex], IsContinue);
                rewardIndex++;
            }
        }

    }
    //活动奖励
    private void 显示奖励(int type, int num, bool isShow)
    {
        AwardText.text = "X" + num;
        switch ((奖励类型)type)//通过类型判断
        {
            case 奖励类型.金币:
                AwardIcon.sprite = CustomResources.GetSpriteByName("UI/img_gold");
                break;
            case 奖励类型.粉尘:
                AwardIcon.sprite = CustomResources.GetSpriteByName("UI/shop_img_fenchen");
                break;
        }
        // isShow carries the same value as IsContinue, so only gold and dust become visible.
        if (IsContinue) {
            gameObject.SetActive(isShow);
        }
      }
}
