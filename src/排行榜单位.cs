/*
 * Serialised leaderboard row holding a name and its score.
 */
using ProtoBuf;

[ProtoContract]
public class 排行榜单位
{
    [ProtoMember(1)]
    public string 名称;
    [ProtoMember(2)]
    public int 分数;

    public 排行榜单位() { }
}
