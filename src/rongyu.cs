/*
 * Fills the honor and stats panel from Player data each time it is enabled, so the values reflect
 * the data at that moment. Counts are formatted through localized templates such as "{0}场".
 */
using UnityEngine;
using UnityEngine.UI;

public class rongyu : MonoBehaviour
{
    public Text 金币收益;
    public Text 粉尘收益;
    public Text 名称;
    public Text 段位;
    public Text 最高段位;
    public Text 积分胜场;
    public Text 娱乐胜场;
    public Text 周赛最佳名次;
    public Text 周赛冠军;
    public Text 周赛亚军;
    public Text 周赛季军;
    public Text 战役通关;
    public Text 普通星海;
    public Text 噩梦星海;
    public Text 地狱星海;
    public Text 开包数;
    public Text 拥有卡牌;
    public Text 金库全胜;
    public Text 流星拳赛全胜;
    public Image PVPRank;
    void OnEnable()
    {
        名称.text = Player.名称;
        金币收益.text = Player.金币收益比例 + "%";
        粉尘收益.text = Player.粉尘收益比例 + "%";
        // The rank score maps to a rank ID, then to an arena-rank bean; the star count is shown
        // only when it is above zero, otherwise the field is blank.
        var 段位 = SrcFactory.t_arenaRankContainer.GetBean(Player.获取玩家段位(Player.玩家数据.段位积分));
        if (段位 != null && 段位.Star > 0)
        {
            this.段位.text = 段位.Star.ToString();
        }
        else
            this.段位.text = string.Empty;
        // The best rank uses the historical best score, not the current one.
        最高段位.text = Player.获取段位名称(Player.获取玩家段位(Player.玩家数据.段位历史最佳));
        积分胜场.text = string.Format(LanguageTool.GetTextByKey("{0}场"), Player.玩家数据.段位获胜场次);
        娱乐胜场.text = string.Format(LanguageTool.GetTextByKey("{0}场"), Player.玩家数据.娱乐PVP获胜次数);
        PVPRank.sprite = UITool.获取段位框(Player.获取玩家段位(Player.玩家数据.段位积分));
        // A value of 0 means no weekly placing, and 9999 is shown instead.
        if (Player.玩家数据.周赛最佳名次 != 0)
        {
            周赛最佳名次.text = string.Format(LanguageTool.GetTextByKey("{0}名"), Player.玩家数据.周赛最佳名次);
        }
        else
        {
            周赛最佳名次.text = string.Format(LanguageTool.GetTextByKey("{0}名"), 9999);
        }
        周赛冠军.text = string.Format(LanguageTool.GetTextByKey("{0}次"), Player.玩家数据.周赛冠军次数);
        周赛亚军.text = string.Format(LanguageTool.GetTextByKey("{0}次"), Player.玩家数据.周赛亚军次数);
        周赛季军.text = string.Format(LanguageTool.GetTextByKey("{0}次"), Player.玩家数据.周赛季军次数);
        // Campaign clears are the sum of 获胜次数 over all campaign records.
        int 战役获胜总数 = 0;
        foreach (var item in Player.玩家数据.战役记录列表)
        {
            战役获胜总数 += item.获胜次数;
        }
        战役通关.text = string.Format(LanguageTool.GetTextByKey("{0}关"), 战役获胜总数);
        普通星海.text = string.Format(LanguageTool.GetTextByKey("{0}通"), Player.玩家数据.普通星海通关次数);
        噩梦星海.text = string.Format(LanguageTool.GetTextByKey("{0}通"), Player.玩家数据.噩梦星海通关次数);
        地狱星海.text = string.Format(LanguageTool.GetTextByKey("{0}通"), Player.玩家数据.地狱星海通关次数);
        开包数.text = string.Format(LanguageTool.GetTextByKey("{0}包"), Player.玩家数据.开包数量);
        // Shows the number of entries in 拥有卡牌.
        拥有卡牌.text = string.Format(LanguageTool.GetTextByKey("{0}张"), Player.玩家数据.拥有卡牌.Count);
        金库全胜.text = string.Format(LanguageTool.GetTextByKey("{0}次"), Player.玩家数据.金库全胜次数);
        // This field shows 限制赛全胜次数.
        流星拳赛全胜.text = string.Format(LanguageTool.GetTextByKey("{0}次"), Player.玩家数据.限制赛全胜次数);
    }
}
