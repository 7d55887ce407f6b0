/// <summary>
/// A chest's claim state, with values from 未领取 = 0 to 已领取 = 2.
/// </summary>
public enum 宝箱领取状态
{
	未领取,
	可以领取,
	已领取
}
