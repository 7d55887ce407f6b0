/// <summary>
/// Opponent-matching outcome: 成功 (0) or 超时 (1).
/// </summary>
public enum M2G匹配对手结果
{
    成功,
    超时,
}
