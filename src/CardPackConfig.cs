using ProtoBuf;

// CardPacks.pb rows: nothing reads a member
[ProtoContract]
public class CardPackConfig
{
	public CardPackConfig() { }
}
