/*
 * Serialised shop refresh state; it holds only a refresh count.
 */
using ProtoBuf;

[ProtoContract]
public class 商店刷新数据
{
	[ProtoMember(1)]
	public int 刷新次数;

	public 商店刷新数据() { }
}
