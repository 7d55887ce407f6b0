/*
 * Holds one table row of three ints and a name string. ReadBuff reads them from a ByteBuffer in a
 * fixed order; WriteBuff writes nothing and returns true. The properties are plain accessors
 * without checks.
 */
#region Designer generated code



using Selrifen.NetWorker;
using System;
//------------------------------------------------------------------------------
// 
//     此代码是通过Excel配置工具生成的。 
//     若要对此文件进行更改，请确保您对其进行更改时采用的是正确的字符编码(中文：【GB2312】 【UTF-8无BOM】)。
//     
//     生成时间     2017/6/3 15:49:28
//------------------------------------------------------------------------------

public class T_cardpieceBean : BeanExcel
{
	private int id;
	private string name;
	private int type;
	private int num;

	public T_cardpieceBean()
	{
	}

	public override bool ReadBuff(ByteBuffer buf)
	{
		// The order here is the data order: id, name, type, num. Reading them in any other order
		// would misalign the buffer.
		id = ReadInt(buf);
		name = ReadString(buf);
		type = ReadInt(buf);
		num = ReadInt(buf);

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
    /// 卡包名称
    /// </summary>
    public string Name
	{
		get
		{ 
		return name;
		}

		set
        {  
            name = value;
		}

	}

    /// <summary>
    /// 类型
    /// </summary>
    public int Type
	{
		get
		{ 
		return type;
		}

		set
        {  
            type = value;
		}

	}

    /// <summary>
    /// 每天首次要求的介绍战交战次数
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

}
#endregion
