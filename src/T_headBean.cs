/*
 * A row of t_head.bytes; the columns are the fields below, in this order.
 */
using Selrifen.NetWorker;

/// <summary>
/// One row of the head table, filled by ReadBuff; the properties give each column and can also set
/// it.
/// </summary>
public class T_headBean : BeanExcel
{
	private int id;
	private int type;
	private int cardId;
	private int size;
	private int limitTime;
	private string unlock_txt;
	private string unlock;

	/// <summary>
	/// Reads seven columns in file order: five ints from Id to LimitTime, then the strings
	/// Unlock_txt and Unlock. Each read takes the next column, so a line out of order misreads
	/// every column after it.
	/// </summary>
	public override bool ReadBuff(ByteBuffer buf)
	{
		id = ReadInt(buf);
		type = ReadInt(buf);
		cardId = ReadInt(buf);
		size = ReadInt(buf);
		limitTime = ReadInt(buf);
		unlock_txt = ReadString(buf);
		unlock = ReadString(buf);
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
	public int Type { get { return type; } set { type = value; } }
	public int CardId { get { return cardId; } set { cardId = value; } }
	public int Size { get { return size; } set { size = value; } }
	public int LimitTime { get { return limitTime; } set { limitTime = value; } }
	public string Unlock_txt { get { return unlock_txt; } set { unlock_txt = value; } }
	public string Unlock { get { return unlock; } set { unlock = value; } }
}
