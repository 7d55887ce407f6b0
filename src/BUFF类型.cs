/// <summary>
/// Buff kinds; only 海魔免死 is listed, with the explicit value 4.
/// </summary>
public enum BUFF类型
{
	海魔免死 = 4
}
