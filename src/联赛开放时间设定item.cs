/*
 * Carries one league opening slot as protobuf-net data: a weekday and an hour in UTC.
 */
using System;
using ProtoBuf;

[ProtoContract]
public class 联赛开放时间设定item
{
	[ProtoMember(1)]
	public DayOfWeek 开放日;
	[ProtoMember(2)]
	public int 开放UTC小时;

	public 联赛开放时间设定item() { }
}
