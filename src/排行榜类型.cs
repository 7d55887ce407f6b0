/// <summary>
/// Leaderboard kinds; this enum declares no named members.
/// </summary>
public enum 排行榜类型
{
}
