/// <summary>
/// Declares an empty battle-record class with no fields or methods.
/// </summary>
public class 战斗记录
{
}
