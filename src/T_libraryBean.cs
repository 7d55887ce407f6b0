/*
 * A row of t_library.bytes; the columns are the fields below, in this order.
 */
using Selrifen.NetWorker;

/// <summary>
/// One row of the library table, filled by ReadBuff; the properties give each column and can also
/// set it.
/// </summary>
public class T_libraryBean : BeanExcel
{
	private int id;
	private int library;
	private int price_type;
	private int n_price;
	private int price;
	private string first_random;
	private string subsequent_random;

	/// <summary>
	/// Reads seven columns in file order: five ints from Id to Price, then the strings First_random
	/// and Subsequent_random, kept as read. Each read takes the next column from buf, so the order
	/// of these lines must match the file.
	/// </summary>
	public override bool ReadBuff(ByteBuffer buf)
	{
		id = ReadInt(buf);
		library = ReadInt(buf);
		price_type = ReadInt(buf);
		n_price = ReadInt(buf);
		price = ReadInt(buf);
		first_random = ReadString(buf);
		subsequent_random = ReadString(buf);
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
	public int Library { get { return library; } set { library = value; } }
	public int Price_type { get { return price_type; } set { price_type = value; } }
	public int N_price { get { return n_price; } set { n_price = value; } }
	public int Price { get { return price; } set { price = value; } }
	public string First_random { get { return first_random; } set { first_random = value; } }
	public string Subsequent_random { get { return subsequent_random; } set { subsequent_random = value; } }
}
