/*
 * A row of t_gifts.bytes; the columns are the fields below, in this order.
 */
using Selrifen.NetWorker;

public class T_giftsBean : BeanExcel
{
	private int id;
	private string name;
	private string reward;

	public override bool ReadBuff(ByteBuffer buf)
	{
		id = ReadInt(buf);
		name = ReadString(buf);
		reward = ReadString(buf);
		return true;
	}

	public override bool WriteBuff(ByteBuffer buf)
	{
		return true;
	}

	public int Id { get { return id; } set { id = value; } }
	public string Name { get { return name; } set { name = value; } }
	/// <summary>What the gift gives when the table fixes it: [奖励类型, count] lists.</summary>
	public string Reward { get { return reward; } set { reward = value; } }
}
