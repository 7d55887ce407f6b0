using System.Collections.Generic;
using ProtoBuf;

/// <summary>
/// Reply of the 限制赛_开启魔盒 RPC: the cards of the opened box and the race of the next one.
/// </summary>
[ProtoContract]
public class 限制赛_魔盒结果
{
    public 限制赛_魔盒结果()
    {
    }

    [ProtoMember(1)]
    public 限制赛_开启魔盒结果枚举 结果;
    [ProtoMember(2)]
    public List<int> 新卡牌 = new List<int>();
    [ProtoMember(3)]
    public int 下包种族预测;
}
