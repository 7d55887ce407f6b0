using ProtoBuf;

[ProtoContract]
public class UnitBuffMod
{
    [ProtoMember(1)]
    public int ID;
    [ProtoMember(2)]
    public string 说明;
    [ProtoMember(3)]
    public bool 回合结束消失;
    [ProtoMember(4)]
    public 绑定触发效果 添加触发效应;
    // What the buff adds to the unit's stats and keywords (negative lowers them).
    [ProtoMember(5, IsRequired = true)]
    public UnitData 数据 = new UnitData();

    // The frozen-cell buffs the rules add at round end (not in Buffs.pb): a unit loses 1 attack,
    // a 冬神使徒 gains 1.
    public static readonly UnitBuffMod[] 系统BUFFS = new UnitBuffMod[]
    {
        new UnitBuffMod { ID = 200000100, 说明 = "冰封", 数据 = new UnitData { 攻击 = -1 } },
        new UnitBuffMod { ID = 200000101, 说明 = "冰封_冬神使徒", 数据 = new UnitData { 攻击 = 1 } }
    };

    public UnitBuffMod()
    {

    }
}
