/*
 * Base card template read with protobuf; the ProtoInclude tags 100 and 101 let a stream carry a
 * dCard_Unit or dCard_Other and restore that subclass on read.
 */
using ProtoBuf;

[ProtoContract]
[ProtoInclude(100, typeof(dCard_Unit))]
[ProtoInclude(101, typeof(dCard_Other))]
public class dCard
{
    public const 卡牌类型 类型_other = 卡牌类型.辅助;

    [ProtoMember(1)]
    public int ID;
    [ProtoMember(2)]
    public string Name;
    /// <summary>
    /// This is the base cost; 手牌.实际费用 adds the hand's two modifiers to it and clamps the result at
    /// 0.
    /// </summary>
    [ProtoMember(3)]
    public int Cost;
    [ProtoMember(4)]
    public 卡牌类型 类型;
    [ProtoMember(5)]
    public 卡牌稀有度 稀有度;
    [ProtoMember(6)]
    public 种族枚举 种族;
    [ProtoMember(7)]
    public 费用修正类型 费用修正;
    [ProtoMember(8)]
    public string 图片精灵;
    [ProtoMember(9)]
    public float ICON缩放比例;
    [ProtoMember(10)]
    public float ICON偏移X;
    [ProtoMember(11)]
    public float ICON偏移Y;
    [ProtoMember(12)]
    public float 长条插画偏移X;
    [ProtoMember(13)]
    public float 长条插画偏移Y;

    public dCard()
    {

    }
}
