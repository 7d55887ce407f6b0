using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 头像数据
/// </summary>
public class HeadData
{
    /// <summary>
    /// 是否拥有
    /// </summary>
    public bool isHave = false;
    /// <summary>
    /// 是否永久
    /// </summary>
    public bool isPermanent = false;
    /// <summary>
    /// 种族
    /// </summary>
    public 种族枚举 race = 种族枚举.四芒帝国;
    /// <summary>
    /// 稀有度
    /// </summary>
    public 卡牌稀有度 rarity = 卡牌稀有度.普通;
    /// <summary>
    /// 消耗
    /// </summary>
    public int cost = 0;
    /// <summary>
    /// 配置表
    /// </summary>
    public T_headBean headCfg;
    /// <summary>
    /// 时间
    /// </summary>
    public DateTime dateTime;

    public HeadData(种族枚举 race, 卡牌稀有度 rarity, int cost, T_headBean info, DateTime time, bool ishave,bool ispermanent)
    {
        this.isHave = ishave;
        this.isPermanent = ispermanent;
        this.race = race;
        this.rarity = rarity;
        this.cost = cost;
        this.headCfg = info;
        this.dateTime = time;
    }
}
