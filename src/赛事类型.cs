/// <summary>
/// Event kinds numbered 0 to 2 in order: 眠龙飞舞, 远征星海, 金库争夺.
/// </summary>
public enum 赛事类型
{
	眠龙飞舞,
	远征星海,
	金库争夺
}
