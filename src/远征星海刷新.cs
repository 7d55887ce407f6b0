/*
 * Carries an expedition refresh as protobuf-net data: this run's difficulty and its list of stage
 * numbers.
 */
using System.Collections.Generic;
using ProtoBuf;

[ProtoContract]
public class 远征星海刷新
{
	[ProtoMember(1)]
	public 星海难度 本次难度;
	[ProtoMember(2)]
	public List<int> 关卡表 = new List<int>();

	public 远征星海刷新() { }
}
