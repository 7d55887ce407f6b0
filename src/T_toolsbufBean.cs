/*
 * A row of t_toolsbuf.bytes; the columns are the fields below, in this order.
 */
using Selrifen.NetWorker;

public class T_toolsbufBean : BeanExcel
{
	private int id;
	private int buffType;
	private int buffTime;
	private string buffEffect;

	/// <summary>
	/// Reads four columns in file order: the ints Id, BuffType and BuffTime, then BuffEffect as a
	/// string. Each read takes the next column, so the order must match the file.
	/// </summary>
	public override bool ReadBuff(ByteBuffer buf)
	{
		id = ReadInt(buf);
		buffType = ReadInt(buf);
		buffTime = ReadInt(buf);
		buffEffect = ReadString(buf);
		return true;
	}

	/// <summary>
	/// Writes nothing and returns true; the row is only read.
	/// </summary>
	public override bool WriteBuff(ByteBuffer buf)
	{
		return true;
	}

	public int Id { get { return id; } set { id = value; } }
	public int BuffType { get { return buffType; } set { buffType = value; } }
	public int BuffTime { get { return buffTime; } set { buffTime = value; } }
	public string BuffEffect { get { return buffEffect; } set { buffEffect = value; } }
}
