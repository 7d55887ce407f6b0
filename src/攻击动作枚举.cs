/// <summary>
/// Attack action kinds: 无 (0) or 普攻 (1).
/// </summary>
public enum 攻击动作枚举
{
    无,
    普攻
}
