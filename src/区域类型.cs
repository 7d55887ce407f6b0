/// <summary>
/// Which side's zone a spell card targets: 我区域 (0) or 敌区域 (1).
/// </summary>
public enum 区域类型
{
    我区域,
    敌区域
}
