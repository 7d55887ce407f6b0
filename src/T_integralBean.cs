/*
 * A row of t_integral.bytes; the columns are the fields below, in this order.
 */
using Selrifen.NetWorker;

public class T_integralBean : BeanExcel
{
	private int id;
	private int kind;
	private int condition;
	private string reward;

	/// <summary>
	/// Reads four columns in file order: three ints, then the Reward string. Each read takes the
	/// next column, so a line out of order misreads every column after it.
	/// </summary>
	public override bool ReadBuff(ByteBuffer buf)
	{
		id = ReadInt(buf);
		kind = ReadInt(buf);
		condition = ReadInt(buf);
		reward = ReadString(buf);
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
	public int Kind { get { return kind; } set { kind = value; } }
	public int Condition { get { return condition; } set { condition = value; } }
	public string Reward { get { return reward; } set { reward = value; } }
}
