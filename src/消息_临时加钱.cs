/*
 * Serialised message carrying gold, diamond and dust amounts; the three-argument constructor fills
 * them in that order.
 */
using ProtoBuf;

[ProtoContract]
public class 消息_临时加钱
{
    [ProtoMember(1)]
    public int 金钱;
    [ProtoMember(2)]
    public int 钻石;
    [ProtoMember(3)]
    public int 粉尘;

    public 消息_临时加钱() { }

    public 消息_临时加钱(int 金钱, int 钻石, int 粉尘)
    {
        this.金钱 = 金钱;
        this.钻石 = 钻石;
        this.粉尘 = 粉尘;
    }
}
