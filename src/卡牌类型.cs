// A unit card is 0 under each of its names (code tests (int)类型 == 0 for a unit).
public enum 卡牌类型
{
    单位 = 0,
    生物 = 单位,
    单位卡 = 单位,
    初始 = 单位,
    辅助,
    进场效果
}
