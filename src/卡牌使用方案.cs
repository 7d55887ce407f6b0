using ProtoBuf;

// One card played in the deployment phase; 位置X = 位置Y = -1 takes it back.
[ProtoContract]
public class 卡牌使用方案
{
    [ProtoMember(1)]
    public int 卡牌ID;
    [ProtoMember(2)]
    public int 卡牌guID;
    [ProtoMember(3)]
    public int 使用回合;
    [ProtoMember(4)]
    public int 位置X;
    [ProtoMember(5)]
    public int 位置Y;
    [ProtoMember(6)]
    public bool 单位类型;

    public 卡牌使用方案()
    {

    }
    public 卡牌使用方案(int 卡牌ID, int 卡牌guID, int 使用回合, int 位置X, int 位置Y, bool 单位类型)
    {
        this.卡牌ID = 卡牌ID;
        this.卡牌guID = 卡牌guID;
        this.使用回合 = 使用回合;
        this.位置X = 位置X;
        this.位置Y = 位置Y;
        this.单位类型 = 单位类型;
    }
}
