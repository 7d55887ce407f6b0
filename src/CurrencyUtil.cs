/*
 * Reads and deducts player balances held in Player.玩家数据, maps unlock types to localized format
 * strings, and finds the currency and price of a card pack in the t_lotterContainer table.
 * Currency ids arrive as ints and are cast to 奖励类型 before each switch, so callers must pass values
 * that match that enum. Spending changes the shared player data in place and then calls
 * Player.刷新信息. The price lookup falls back to the last matching table row when no row matches the
 * requested count.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;
using UnityEngine;

public class CurrencyUtil : Singleton<CurrencyUtil>
{
    /// <summary>
    /// 获取玩家货币数量
    /// </summary>
    public static int GetPlayerCurrency(int Currency)
    {
        奖励类型 reward = (奖励类型)Currency;
        switch (reward)
        {
            case 奖励类型.金币:
                return Player.玩家数据.金钱;
            case 奖励类型.钻石:
                return Player.玩家数据.钻石;
            case 奖励类型.粉尘:
                return Player.玩家数据.粉尘;
            default:
                return 0;
        }
    }

    /// <summary>
    /// Deducts num only when the chosen balance covers it, so this method never drives a balance
    /// below zero; for example 钻石 100 with num 30 leaves 70, while num 130 leaves 100 and shows the
    /// shortfall prompt. There is no return value, so the caller learns of a failed spend only
    /// through the prompt.
    /// </summary>
    public static void UsePlayerCurrent(int Currencutype, int num)
    {
        // Stays true for types outside the four cases, so an unknown type deducts nothing and
        // shows no prompt.
        bool buyMeat = true;
        奖励类型 reward = (奖励类型)Currencutype;
        switch (reward)
        {
            case 奖励类型.体力:
                if (Player.玩家数据.活力 >= num)
                {
                    Player.玩家数据.活力 -= num;
                }
                else
                {
                    buyMeat = false;
                }
                break;
            case 奖励类型.粉尘:
                if (Player.玩家数据.粉尘 >= num)
                {
                    Player.玩家数据.粉尘 -= num;
                }
                else
                {
                    buyMeat = false;
                }
                break;
            case 奖励类型.金币:
                if (Player.玩家数据.金钱 >= num)
                {
                    Player.玩家数据.金钱 -= num;
                }
                else
                {
                    buyMeat = false;
                }
                break;
            case 奖励类型.钻石:
                if (Player.玩家数据.钻石 >= num)
                {
                    Player.玩家数据.钻石 -= num;
                }
                else
                {
                    buyMeat = false;
                }
                break;
        }
        // Runs on every call, whether or not anything was deducted.
        Player.刷新信息();
        if (!buyMeat)
        {
            // The prompt text is the enum member name followed by 不足, so it changes if the 奖励类型
            // members are renamed.
            MessageBox.ShowMessage("提示", reward.ToString() + "不足");
        }
    }

    /// <summary>
    /// Returns a localized format string with a {0} placeholder for the caller to fill with the
    /// threshold; types with no text here, such as 游戏天数 or the per-faction card counts, return
    /// string.Empty.
    /// </summary>
    public string GetUnlockDocs(解锁类型 unlockType)
    {
        string 格式文本 = string.Empty;
        switch (unlockType)
        {
            case 解锁类型.开包数量解锁:
                格式文本 = LanguageTool.GetTextByKey("累计抽包{0}次解锁");
                break;
            case 解锁类型.战斗力解锁:
                格式文本 = LanguageTool.GetTextByKey("卡组战力达到{0}解锁此活动");
                break;
            case 解锁类型.游戏天数:
                break;
            case 解锁类型.卡牌数:
                break;
            case 解锁类型.等级解锁:
                格式文本 = LanguageTool.GetTextByKey("等级到达{0}级解锁");
                break;
            case 解锁类型.通关数量解锁:
                break;
            case 解锁类型.天堂港卡牌数:
                break;
            case 解锁类型.禅意谷卡牌数:
                break;
            case 解锁类型.炼狱深渊卡牌数:
                break;
            case 解锁类型.蛮石旷野卡牌数:
                break;
            case 解锁类型.冬神使徒卡牌数:
                break;
            case 解锁类型.四芒帝国卡牌数:
                break;
            case 解锁类型.隐秘者卡牌数:
                break;
            case 解锁类型.新手包抽包数:
                格式文本 = LanguageTool.GetTextByKey("抽取新手包{0}次解锁");
                break;
            case 解锁类型.启程包抽包数:
                格式文本 = LanguageTool.GetTextByKey("抽取启程包{0}次解锁");
                break;
            case 解锁类型.专家包抽包数:
                格式文本 = LanguageTool.GetTextByKey("抽取专家包{0}次解锁");
                break;
            case 解锁类型.拥有特殊buff:
                break;
            case 解锁类型.充值金额的数量:
                格式文本 = LanguageTool.GetTextByKey("充值金额{0}解锁");
                break;
            case 解锁类型.充值钻石的数量:
                格式文本 = LanguageTool.GetTextByKey("充值钻石{0}解锁");
                break;
            default:
                break;
        }
        return 格式文本;
    }

    /// <summary>
    /// Scans t_lotterContainer for rows whose Type equals id. For 基础卡包 and 限时卡包 the first such row
    /// wins whatever num is. For other types each Id must have the form type_count, and the row
    /// whose parts equal id and num wins; otherwise the last matching row is used. Example: rows
    /// 3_1 and 3_10, id 3 and num 5 give the price of 3_10. With no matching row, both outputs stay
    /// 0.
    /// </summary>
    public static void GetCardCurrencyOrPrice(int id, int num, out int currency, out int price)
    {
        currency = 0;
        price = 0;
        List<string> priceList = new List<string>();
        for (int i = 0; i < SrcFactory.t_lotterContainer.GetList.Count; i++)
        {
            var tmp = SrcFactory.t_lotterContainer.GetList[i];
            if (id == tmp.Type)
            {
                // Only the non-pack branch reads split; there each Id needs two
                // underscore-separated integers, or int.Parse or the index access throws.
                string[] split = tmp.Id.Split('_');
                if (tmp.Type == (int)抽奖商店类型.基础卡包 || tmp.Type == (int)抽奖商店类型.限时卡包)
                {
                    currency = tmp.Currency;
                    price = tmp.Number;
                    return;
                }
                else
                {
                    // Recorded before the exact-match test, so the fallback after the loop can use
                    // the latest matching row.
                    priceList.Add(tmp.Currency + "_" + tmp.Number);
                    if (int.Parse(split[0]) == id && int.Parse(split[1]) == num)
                    {
                        currency = tmp.Currency;
                        price = tmp.Number;
                        return;
                    }
                }
            }
        }
        if (priceList.Count == 0)
        {
            return;
        }
        // Reached only when no exact match returned early; uses the last matching row in table
        // order.
        string[] strSplit = priceList[priceList.Count - 1].Split('_');
        currency = int.Parse(strSplit[0]);
        price = int.Parse(strSplit[1]);
    }
}
