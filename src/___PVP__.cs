/*
 * Describes a repeating PVP window that lasts 开放持续分钟 minutes from 最近开放UTC时间 and recurs every
 * 开放持续分钟 + 间隔分钟 minutes.
 */
using ProtoBuf;
using System;

[ProtoContract]
public class 消息_PVP开放时间
{
    public 消息_PVP开放时间()
    {
    }

    [ProtoMember(1)]
    public double 间隔分钟;
    [ProtoMember(2)]
    public double 开放持续分钟;
    [ProtoMember(3)]
    public DateTime 最近开放UTC时间;

    [ProtoMember(4)]
    public DateTime 本赛季结束时间;
    [ProtoMember(5)]
    public int 当前赛季;

    /// <summary>
    /// Moves the start forward by whole cycles until the current window has not ended. Example:
    /// with interval 60, duration 30, last start 10:00 and now 11:45, the window ended at 10:30, so
    /// the start becomes 11:30; that window ends at 12:00 and the loop stops.
    /// </summary>
    public void 重算下次开放时间()
    {
        while (( 最近开放UTC时间.AddMinutes(开放持续分钟)) < (DateTime.UtcNow))
        {
            var n = (最近开放UTC时间.AddMinutes(开放持续分钟 + 间隔分钟));
            最近开放UTC时间 = n;
        }
    }
    public bool 为PVP开启时间
    {
        get
        {
            return (最近开放UTC时间 < DateTime.UtcNow) &&  (最近开放UTC时间.AddMinutes(开放持续分钟) > DateTime.UtcNow);
        }
    }
}
