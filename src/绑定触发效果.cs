using ProtoBuf;

// Names of the EventMods a unit or buff binds to the cells around it; empty means none.
[ProtoContract]
public class 绑定触发效果
{
    [ProtoMember(1)]
    public string 效应_自身l;
    [ProtoMember(2)]
    public string 效应_自身2;
    [ProtoMember(3)]
    public string 效应_竖排友军;
    [ProtoMember(4)]
    public string 效应_横排友军;
    [ProtoMember(5)]
    public string 效应_敌军;
    [ProtoMember(6)]
    public string 效应_对面横排敌军;
    [ProtoMember(7)]
    public string 效应_其他友军;
    [ProtoMember(8)]
    public string 效应_十字友军;
    [ProtoMember(9)]
    public string 效应_四周8格友军;
    [ProtoMember(10)]
    public string 效应_全场;
    [ProtoMember(11)]
    public string 效应_上下两格;

    public 绑定触发效果()
    {

    }
}
