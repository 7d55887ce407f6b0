/// <summary>
/// Lottery shop kinds: 基础卡包 (0) and 限时卡包 (1).
/// </summary>
public enum 抽奖商店类型
{
	基础卡包,
	限时卡包
}
