// What an effect does; each kind but 无, 自己获得固定卡牌 and 传承 is one BattleState helper. The kinds
// up to 玩家回复生命 act on a player, the others on cells of the board.
public enum 效应类型
{
    无,
    自己获得固定卡牌,
    抓牌,
    从对手牌库抓牌,
    搜寻传说,
    搜寻法术,
    搜寻至少N费卡牌,
    随机弃牌,
    洞察手牌,
    修正手牌费用,
    洞察并修正费用,
    玩家受伤,
    玩家回复生命,
    传承,
    单位受伤,
    治疗单位,
    消灭单位,
    添加BUFF,
    召唤单位,
    复活本轮死亡单位,
    克隆单位,
    单位回手,
    复制单位到手牌,
    心灵操控,
    转移单位,
    相邻换位,
    切换攻防,
    冰封格子
}
