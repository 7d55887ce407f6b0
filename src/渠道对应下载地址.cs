/*
 * Carries one channel name and its download address as a protobuf-net message.
 */
using ProtoBuf;

[ProtoContract]
public class 渠道对应下载地址
{
	[ProtoMember(1)]
	public string 渠道名;
	[ProtoMember(2)]
	public string 下载地址;

	public 渠道对应下载地址() { }
}
