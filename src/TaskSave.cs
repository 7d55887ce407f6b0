/*
 * Two ints saved through protobuf-net; their tag numbers fix the wire fields.
 */
using ProtoBuf;

[ProtoContract]
public class TaskSave
{
	[ProtoMember(1)]
	public int 进度;
	[ProtoMember(2)]
	public int 已领取奖品阶段;

	public TaskSave() { }
}
