/// <summary>
/// Kinds of payment, with members at their default values 0 and 1.
/// </summary>
public enum 付费类型枚举
{
	梅基的幻术盒,
	米拉的财富
}
