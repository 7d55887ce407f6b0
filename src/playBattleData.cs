using System.Collections.Generic;

public class playBattleData
{
    public int Index;

    public string 名称;

    public bool 是AI;

    public int 头像;

    public int 初始手牌数;

    public bool 随机抓牌;

    public int 固定抓牌顺序;

    public int[] Deck;

    public List<int> CardInLib = new List<int>();

    public Dictionary<int, 手牌> CardInHand = new Dictionary<int, 手牌>();

    // Hand limit and mana cap, the same on the server: they change card GUIDs and the random draws.
    public readonly int 最大手牌数 = 10;

    public readonly int 最大法力 = 10;

    public int 剩余法力;

    public int 本轮法力;

    public int 生命;

    public int 上轮受伤;

    public int 上轮死亡数;

    public int 生物数;

    public int 本轮使用生物牌数;

    public int 本轮施法数;

    public List<卡牌使用方案> 本轮部署方案 = new List<卡牌使用方案>();

    public 手牌 本轮烧卡;

    public bool 结束部署;

    public bool 换牌结束;

    public playBattleData(int index)
    {
        Index = index;
    }

    public int 手牌数
    {
        get { return CardInHand.Count; }
    }
}
