/// <summary>
/// A board cell's state, either 正常 (0) or 冰封 (1).
/// </summary>
public enum 格子状态枚举
{
    正常 = 0,
    冰封
}
