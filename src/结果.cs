/// <summary>
/// A two-value result: 成功 (0) or 失败 (1).
/// </summary>
public enum 结果
{
	成功,
	失败
}
