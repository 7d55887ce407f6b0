/// <summary>
/// Card pack kinds; this enum declares no named members.
/// </summary>
public enum 卡包类型
{
}
