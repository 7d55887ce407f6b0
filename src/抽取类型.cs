/// <summary>
/// Draw kinds; this enum declares no named members.
/// </summary>
public enum 抽取类型
{
}
