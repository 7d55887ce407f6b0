/*
 * A row of t_signin.bytes; the columns are the fields below, in this order.
 */
using Selrifen.NetWorker;

public class T_signinBean : BeanExcel
{
	private int id;
	private string reward;

	public override bool ReadBuff(ByteBuffer buf)
	{
		id = ReadInt(buf);
		reward = ReadString(buf);
		return true;
	}

	public override bool WriteBuff(ByteBuffer buf)
	{
		return true;
	}

	public int Id { get { return id; } set { id = value; } }
	public string Reward { get { return reward; } set { reward = value; } }
}
