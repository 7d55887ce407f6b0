/*
 * Fills the activity chest tooltip from a T_activeBean. It parses Reward into type and amount
 * pairs, sets the description from the chest ID, and shows up to two reward icons or switches to
 * the single card panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using FistNet;
using SimpleJSON;

public class TaskBoxDes : MonoBehaviour
{
    public GameObject[] IconObj;
    public Image[] IconImage;
    public Text[] IconText;

    public Text Title;
    public Text DesContent;

    public GameObject CardObj;
    public Image CardPng;
    public Image CardPiece;
    public Text CardNum;

    public void Show(T_activeBean active)
    {
        IconObj[0].SetActive(false);
        IconObj[1].SetActive(false);

        CardObj.SetActive(false);

        List<int> RewardTypeList = new List<int>();
        List<int> RewardNumList = new List<int>();
        List<int> RewardChoiceList = new List<int>(); //此数组用于描述卡包积分内相同类型的卡牌，玩家的选择，其余奖励此数组保持0

        // Reward is a JSON array of arrays, and entries with three elements are skipped. For
        // example, "[[5,100],[7,20,3]]" yields only type 5 with amount 100.
        JSONArray rewards = SimpleJSON.JSON.Parse(active.Reward).AsArray; //解析配置表中的奖励字符串
        for (int i = 0; i < rewards.Count; i++)
        {
            JSONArray reward = rewards[i].AsArray;
            int rType = 0;
            int rNumber = 0;
            // Entries of any other length read their first two elements.
            switch (reward.Count)
            {
                case 3: //跳出循环，第三数命名的部分以后扩充使用
                    continue;
            }
            rType = int.Parse(reward[0]);
            rNumber = int.Parse(reward[1]);
            //增加本次奖励获取
            RewardTypeList.Add(rType);
            RewardNumList.Add(rNumber);
        }

        DesContent.text = LanguageTool.GetTextByKey(getKey(active.Id));

        for (int i = 0; i < RewardTypeList.Count; i++)
        {
            // Types 21 and 22 hide both icons and show the card panel for that entry, then return,
            // so later entries are ignored. Before such an entry, reward i uses icon slot i, so
            // there must be a slot for each.
            if (RewardTypeList[i] == 21 || RewardTypeList[i] == 22)
            {
                IconObj[0].SetActive(false);
                IconObj[1].SetActive(false);
                CardObj.SetActive(true);
                CardPng.sprite = UITool.获得奖励图标((奖励类型)RewardTypeList[i]);
                CardNum.text = "x" + RewardNumList[i];
                return;
            }
            IconObj[i].SetActive(true);
            IconImage[i].sprite = UITool.获得奖励图标((奖励类型)RewardTypeList[i]);
            IconText[i].text = "x" + RewardNumList[i];
        }
    }
    /// <summary>
    /// Maps IDs 1 to 7 to tooltip keys; any other ID gives an empty key.
    /// </summary>
    public string getKey(int mItemindex)
    {
        string key = string.Empty;
        switch (mItemindex)
        {
            case 1:
                key = "活跃宝箱一tips提示";
                break;
            case 2:
                key = "活跃宝箱二tips提示";
                break;
            case 3:
                key = "活跃宝箱三tips提示";
                break;
            case 4:
                key = "活跃宝箱四tips提示";
                break;
            case 5:
                key = "活跃宝箱五tips提示";
                break;
            case 6:
                key = "活跃宝箱六tips提示";
                break;
            case 7:
                key = "活跃宝箱七tips提示";
                break;
        }

        return key;
    }
}
