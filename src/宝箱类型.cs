/// <summary>
/// Chest kinds: the daily 日宝箱 (0) and the weekly 周宝箱 (1).
/// </summary>
public enum 宝箱类型
{
	日宝箱,
	周宝箱
}
