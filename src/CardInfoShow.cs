/*
 * Plain card data classes. CardInfo pairs a card key with its dCard record, owned count, attack
 * and health. CardBattleRecord adds up per-card battle statistics through its Add methods and
 * formats a win rate. CardManager is empty.
 */
using UnityEngine;

/// <summary>
/// 卡牌信息
/// </summary>
public class CardInfo
{
    /// <summary>
    /// 卡片专属的id描述Dict<int,dCard>主键
    /// </summary>
    public int CardNum { get; set; }

    public dCard dCardInfo;

    public int hasNum { get; set; }

    public int 攻击 { get; set; }

    public int 生命 { get; set; }

}

public class CardBattleRecord
{
    public int CardId;
    public int BattleCount;//对战场次
    public int BattleWinCount;//胜利场次
    public int KillCount;   //击杀数
    public int TotalHurt;   //输出伤害
    /// <summary>
    /// For example, 3 wins in 4 battles gives "75%". With no battles the ternary yields 0, so the
    /// text is "0%" and nothing is divided by zero.
    /// </summary>
    public string BattleWinRate//胜率
    {
        get
        {
            return (BattleCount > 0 ? (float)BattleWinCount / (float)BattleCount * 100 : 0) + "%";
        }
    }
    public void AddBattleCount()//增加战斗场次
    {
        BattleCount += 1;
    }
    public void AddBattleWinCount() //增加战斗胜利总数
    {
        BattleWinCount += 1;
    }
    public void AddKillCount(int value)//增加击杀数
    {
        KillCount += value;
    }
    public void AddTotalHurt(int value)//增加输出伤害
    {
        TotalHurt += value;
    }
}

public class CardManager
{

}
