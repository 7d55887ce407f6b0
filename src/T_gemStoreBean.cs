/*
 * A row of t_gemStore.bytes; the columns are the fields below, in this order.
 */
using Selrifen.NetWorker;

/// <summary>
/// One row of the gem store table: ReadBuff fills the fields from a buffer set at the row's start,
/// and each property returns or replaces one column.
/// </summary>
public class T_gemStoreBean : BeanExcel
{
	private string id;
	private string name;
	private string icon;
	private int price;
	private int on;
	private int limit;
	private int type;
	private int reward;
	private int therReaward;
	private int addDiamond;
	private string des01;
	private string des02;
	private string des03;
	private string des04;

	/// <summary>
	/// Reads fourteen columns in file order: three strings (Id, Name, Icon), seven ints from Price
	/// to AddDiamond, then the four strings Des01 to Des04. Each read takes the next column from
	/// buf, so moving or dropping a line here shifts every later column and misreads the rest of
	/// the row. It returns true whatever was read.
	/// </summary>
	public override bool ReadBuff(ByteBuffer buf)
	{
		id = ReadString(buf);
		name = ReadString(buf);
		icon = ReadString(buf);
		price = ReadInt(buf);
		on = ReadInt(buf);
		limit = ReadInt(buf);
		type = ReadInt(buf);
		reward = ReadInt(buf);
		therReaward = ReadInt(buf);
		addDiamond = ReadInt(buf);
		des01 = ReadString(buf);
		des02 = ReadString(buf);
		des03 = ReadString(buf);
		des04 = ReadString(buf);
		return true;
	}

	/// <summary>
	/// Writes nothing to buf and returns true; rows of this table are only read.
	/// </summary>
	public override bool WriteBuff(ByteBuffer buf)
	{
		return true;
	}

	public string Id { get { return id; } set { id = value; } }
	public string Name { get { return name; } set { name = value; } }
	public string Icon { get { return icon; } set { icon = value; } }
	public int Price { get { return price; } set { price = value; } }
	public int On { get { return on; } set { on = value; } }
	public int Limit { get { return limit; } set { limit = value; } }
	public int Type { get { return type; } set { type = value; } }
	public int Reward { get { return reward; } set { reward = value; } }
	public int TherReaward { get { return therReaward; } set { therReaward = value; } }
	public int AddDiamond { get { return addDiamond; } set { addDiamond = value; } }
	public string Des01 { get { return des01; } set { des01 = value; } }
	public string Des02 { get { return des02; } set { des02 = value; } }
	public string Des03 { get { return des03; } set { des03 = value; } }
	public string Des04 { get { return des04; } set { des04 = value; } }
}
