using ProtoBuf;

// A spell card: its two EventMods resolve at the cell it is cast on.
[ProtoContract]
public class dCard_Other : dCard
{
    [ProtoMember(1)]
    public string 效应1;
    [ProtoMember(2)]
    public string 效应2;
    [ProtoMember(3)]
    public bool 回合结束结算;
    [ProtoMember(4)]
    public 区域类型 区域类型;
    [ProtoMember(5)]
    public 格子要求 格子要求;
    [ProtoMember(6)]
    public 影响范围 影响范围;

    public dCard_Other()
    {

    }
}
