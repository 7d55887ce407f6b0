/*
 * Protobuf contract for Buff: int ID, DateTime 到期时间, bool 永久 and int 数量, as optional members 1 to
 * 4.
 */
using ProtoBuf;
using System;

[ProtoContract]
public class Buff
{
    [ProtoMember(1, IsRequired = false)]
    public int ID;

    [ProtoMember(2, IsRequired = false)]
    public DateTime 到期时间;

    [ProtoMember(3, IsRequired = false)]
    public bool 永久;

    [ProtoMember(4, IsRequired = false)]
    public int 数量;
}
