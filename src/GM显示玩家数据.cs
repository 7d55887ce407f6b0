using ProtoBuf;

/// <summary>
/// Result of the GM_SeacchPC RPC, which no client code calls.
/// </summary>
[ProtoContract]
public class GM显示玩家数据
{
    public GM显示玩家数据()
    {
    }
}
