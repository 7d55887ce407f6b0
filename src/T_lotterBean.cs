/*
 * A row of t_lotter.bytes; the columns are the fields below, in this order.
 */
using Selrifen.NetWorker;

public class T_lotterBean : BeanExcel
{
	private string id;
	private int type;
	private int currency;
	private int number;

	/// <summary>
	/// Reads four columns in file order: Id as a string, then Type, Currency and Number as ints.
	/// Each read takes the next column, so the order must match the file.
	/// </summary>
	public override bool ReadBuff(ByteBuffer buf)
	{
		id = ReadString(buf);
		type = ReadInt(buf);
		currency = ReadInt(buf);
		number = ReadInt(buf);
		return true;
	}

	/// <summary>
	/// Writes nothing and returns true; the row is only read.
	/// </summary>
	public override bool WriteBuff(ByteBuffer buf)
	{
		return true;
	}

	public string Id { get { return id; } set { id = value; } }
	public int Type { get { return type; } set { type = value; } }
	public int Currency { get { return currency; } set { currency = value; } }
	public int Number { get { return number; } set { number = value; } }
}
