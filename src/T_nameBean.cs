/*
 * A row of t_name.bytes; the columns are the fields below, in this order.
 */
using Selrifen.NetWorker;

public class T_nameBean : BeanExcel
{
	private string id;

	public override bool ReadBuff(ByteBuffer buf)
	{
		id = ReadString(buf);
		return true;
	}

	public override bool WriteBuff(ByteBuffer buf)
	{
		return true;
	}

	public string Id { get { return id; } set { id = value; } }
}
