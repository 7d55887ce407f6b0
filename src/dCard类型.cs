/// <summary>
/// Constant alias for the unit card kind 卡牌类型.单位, which is 0.
/// </summary>
public static class dCard类型
{
    public const 卡牌类型 单位 = 卡牌类型.单位;
}
