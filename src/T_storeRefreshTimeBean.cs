/*
 * A row of t_storeRefreshTime.bytes; the columns are the fields below, in this order.
 */
using Selrifen.NetWorker;

public class T_storeRefreshTimeBean : BeanExcel
{
	private int id;
	private int refreshTime;

	public override bool ReadBuff(ByteBuffer buf)
	{
		id = ReadInt(buf);
		refreshTime = ReadInt(buf);
		return true;
	}

	public override bool WriteBuff(ByteBuffer buf)
	{
		return true;
	}

	public int Id { get { return id; } set { id = value; } }
	public int RefreshTime { get { return refreshTime; } set { refreshTime = value; } }
}
