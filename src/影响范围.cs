/// <summary>
/// Spell area shapes used by dCard_Other: cross, column, row or a single cell.
/// </summary>
public enum 影响范围
{
    十字,
    单列,
    单排,
    单格
}
