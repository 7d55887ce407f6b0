/*
 * A row of t_lvgift.bytes; the columns are the fields below, in this order.
 */
using Selrifen.NetWorker;

public class T_lvgiftBean : BeanExcel
{
	private int id;

	public override bool ReadBuff(ByteBuffer buf)
	{
		id = ReadInt(buf);
		return true;
	}

	public override bool WriteBuff(ByteBuffer buf)
	{
		return true;
	}

	public int Id { get { return id; } set { id = value; } }
}
