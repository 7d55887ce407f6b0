/// <summary>
/// Stage kinds: 小岛 has the value 0 and Boss has the value 1.
/// </summary>
public enum 关卡类型
{
	小岛,
	Boss
}
