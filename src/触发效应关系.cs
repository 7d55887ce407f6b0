/// <summary>
/// Pairs an EventMod with the battlefield unit it belongs to; 触发效应容器.注册 removes an entry only when
/// both the mod's name and the owner match.
/// </summary>
public class 触发效应关系
{
    public EventMod mod;

    public 战场单位 所属;
}
