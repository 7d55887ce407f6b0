/*
 * Holds one configuration row of three ints and a reward string. ReadBuff fills the fields from a
 * ByteBuffer in a fixed order that must match the serialized column order. WriteBuff writes
 * nothing and only returns true, so the row can be read but not written back.
 */
#region Designer generated code



using Selrifen.NetWorker;
//------------------------------------------------------------------------------
// 
//     此代码是通过Excel配置工具生成的。 
//     若要对此文件进行更改，请确保您对其进行更改时采用的是正确的字符编码(中文：【GB2312】 【UTF-8无BOM】)。
//     
//     生成时间     2018/5/25 11:40:51
//------------------------------------------------------------------------------

public class T_activeBean : BeanExcel
{
	private int id;
	private int modelID;
	private int num;
	private string reward;

	public T_activeBean()
	{
	}

	public override bool ReadBuff(ByteBuffer buf)
	{
		// Reads are positional, so adding, removing or reordering a line shifts every later field.
		id = ReadInt(buf);
		modelID = ReadInt(buf);
		num = ReadInt(buf);
		// reward is kept as the raw string and is not parsed here.
		reward = ReadString(buf);

		return true;
	}

	public override bool WriteBuff(ByteBuffer buf)
	{
		return true;
	}

    /// <summary>
    /// 编号
    /// </summary>
    public int Id
	{
		get
		{ 
		return id;
		}

		set
        {  
            id = value;
		}

	}

    /// <summary>
    /// 模块ID（constent表格里面查找）
    /// </summary>
    public int ModelID
	{
		get
		{ 
		return modelID;
		}

		set
        {  
            modelID = value;
		}

	}

    /// <summary>
    /// num
    /// </summary>
    public int Num
	{
		get
		{ 
		return num;
		}

		set
        {  
            num = value;
		}

	}

    /// <summary>
    /// reward
    /// </summary>
    public string Reward
	{
		get
		{ 
		return reward;
		}

		set
        {  
            reward = value;
		}

	}

}
#endregion
