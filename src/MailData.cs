/*
 * Protobuf contract of one mail: an id, title, body, sender, an attachment string, read and
 * claimed flags, and expiry and creation times.
 */
using System;
using ProtoBuf;

[ProtoContract]
public class MailData
{
    [ProtoMember(1)]
    public long 邮件id;
    [ProtoMember(2)]
    public string 标题;
    [ProtoMember(3)]
    public string 主体;
    [ProtoMember(4)]
    public string 发送者;
    [ProtoMember(5)]
    public string 附件;
    [ProtoMember(6)]
    public bool 已读;
    [ProtoMember(7)]
    public bool 已领取;
    [ProtoMember(8)]
    public DateTime 过期时间;
    [ProtoMember(9)]
    public DateTime 创建时间;

    public MailData() { }
}
