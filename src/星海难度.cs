/// <summary>
/// 星海 difficulty levels from 普通 (0) up to 地狱 (2).
/// </summary>
public enum 星海难度
{
	普通,
	噩梦,
	地狱
}
