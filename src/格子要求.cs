/// <summary>
/// What a spell's target cell must hold: no unit, or a unit.
/// </summary>
public enum 格子要求
{
    无单位,
    有单位
}
