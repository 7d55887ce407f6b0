/// <summary>
/// Effect direction types; its one value makes the effect face its target.
/// </summary>
public enum 特效方向类型枚举
{
    面向目标
}
