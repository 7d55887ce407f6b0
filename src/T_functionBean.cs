/*
 * Holds one row of an int id, a name string and two further ints, type and value, which ReadBuff
 * reads in that order; WriteBuff writes nothing and returns true.
 */
#region Designer generated code



using Selrifen.NetWorker;
using System;
//------------------------------------------------------------------------------
// 
//     此代码是通过Excel配置工具生成的。 
//     若要对此文件进行更改，请确保您对其进行更改时采用的是正确的字符编码(中文：【GB2312】 【UTF-8无BOM】)。
//     
//     生成时间     2017/6/7 15:35:25
//------------------------------------------------------------------------------

public class T_functionBean : BeanExcel
{
	private int id;
	private string name;
	private int type;
	private int value;

	public T_functionBean()
	{
	}

	public override bool ReadBuff(ByteBuffer buf)
	{
		id = ReadInt(buf);
		name = ReadString(buf);
		type = ReadInt(buf);
		// Inside ReadBuff the bare name value refers to the field, because no local or parameter
		// hides it.
		value = ReadInt(buf);

		return true;
	}

	public override bool WriteBuff(ByteBuffer buf)
	{
		return true;
	}

    /// <summary>
    /// ID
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
    /// 名称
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
    /// 模块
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
    /// 开启所需背包额度
    /// </summary>
    public int Value
	{
		get
		{ 
		return value;
		}

		set
        {  
            // this. is required here because the setter's implicit parameter is also named value,
            // and without it the line would assign the parameter to itself.
            this.value = value;
		}

	}

}
#endregion
