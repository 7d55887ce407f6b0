using ProtoBuf;

/// <summary>
/// Argument of the GM_GiveGift RPC, which no client code calls.
/// </summary>
[ProtoContract]
public class GM发放物资
{
    public GM发放物资()
    {
    }
}
