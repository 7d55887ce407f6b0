/// <summary>
/// Effect play modes; its one value plays the effect once on each target cell.
/// </summary>
public enum 特效播放方式枚举
{
    每个目标格播放一次
}
