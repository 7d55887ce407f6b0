// A triggered effect waiting in BattleState.已触发效应 to resolve.
public class TriggeredEvent
{
    public EventMod Mod;

    public int 触发坐标X;

    public int 触发坐标Y;

    public playBattleData OwenPlayer;

    public dCard 相关卡牌;

    public 战场单位 主体单位;

    public int 触发时参数_符合;

    public int 触发时参数_不符;

    public TriggeredEvent(EventMod mod, int x, int y, playBattleData owner, dCard card, 战场单位 subject)
    {
        Mod = mod;
        触发坐标X = x;
        触发坐标Y = y;
        OwenPlayer = owner;
        相关卡牌 = card;
        主体单位 = subject;
    }

    public void 记录触发时数据(BattleState bs)
    {
        throw new System.NotImplementedException(); // rule: battle issue (6)
    }

    public bool 符合条件(BattleState bs)
    {
        throw new System.NotImplementedException(); // rule: battle issue (6)
    }

    public float 根据效果类型结算(BattleState bs, 效应数据 eff, int 参数, TriggeredEvent te)
    {
        throw new System.NotImplementedException(); // rule: battle issue (6)
    }
}
