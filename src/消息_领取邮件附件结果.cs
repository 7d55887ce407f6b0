/*
 * Carries a mail attachment claim reply as a protobuf-net message: a GetAttachtResult value and
 * the items received.
 */
using System.Collections.Generic;
using FistNet;
using ProtoBuf;

[ProtoContract]
public class 消息_领取邮件附件结果
{
    [ProtoMember(1)]
    public GetAttachtResult 结果;
    [ProtoMember(2)]
    public List<领取结果> 领取结果列表 = new List<领取结果>();

    public 消息_领取邮件附件结果() { }
}
