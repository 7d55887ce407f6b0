/*
 * Holds one row of three ints led by lv. ReadBuff reads them in a fixed order from a ByteBuffer;
 * WriteBuff writes nothing and returns true.
 */
#region Designer generated code



using Selrifen.NetWorker;
//------------------------------------------------------------------------------
// 
//     此代码是通过Excel配置工具生成的。 
//     若要对此文件进行更改，请确保您对其进行更改时采用的是正确的字符编码(中文：【GB2312】 【UTF-8无BOM】)。
//     
//     生成时间     2017/6/3 15:49:28
//------------------------------------------------------------------------------

public class T_expBean : BeanExcel
{
	private int lv;
	private int exp;
	private int spirit;

	public T_expBean()
	{
	}

	public override bool ReadBuff(ByteBuffer buf)
	{
		// lv is the first value read; the row has no separate id field.
		lv = ReadInt(buf);
		exp = ReadInt(buf);
		spirit = ReadInt(buf);

		return true;
	}

	/// <summary>
	/// Returns true even though nothing is written.
	/// </summary>
	public override bool WriteBuff(ByteBuffer buf)
	{
		return true;
	}

    /// <summary>
    /// 等级
    /// </summary>
    public int Lv
	{
		get
		{ 
		return lv;
		}

		set
        {  
            lv = value;
		}

	}

    /// <summary>
    /// 经验上限
    /// </summary>
    public int Exp
	{
		get
		{ 
		return exp;
		}

		set
        {  
            exp = value;
		}

	}

    /// <summary>
    /// 灵力上限
    /// </summary>
    public int Spirit
	{
		get
		{ 
		return spirit;
		}

		set
        {  
            spirit = value;
		}

	}

}
#endregion
