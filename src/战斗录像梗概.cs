using System;
using ProtoBuf;

// One row of the replay list; ID names the replay in the data request.
[ProtoContract]
public class 战斗录像梗概
{
    [ProtoMember(1)]
    public int ID;
    [ProtoMember(2)]
    public DateTime 录像时间;
    [ProtoMember(3)]
    public string p0name;
    [ProtoMember(4)]
    public string p1name;
    [ProtoMember(5)]
    public 战斗前页面类型 模式;
    [ProtoMember(6)]
    public int 获胜方;

    public 战斗录像梗概()
    {

    }
}
