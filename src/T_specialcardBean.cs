/*
 * A row of t_specialcard.bytes; the columns are the fields below, in this order.
 */
using Selrifen.NetWorker;

public class T_specialcardBean : BeanExcel
{
	private int race;

	public override bool ReadBuff(ByteBuffer buf)
	{
		race = ReadInt(buf);
		return true;
	}

	public override bool WriteBuff(ByteBuffer buf)
	{
		return true;
	}

	public int Race { get { return race; } set { race = value; } }
}
