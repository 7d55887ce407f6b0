/*
 * Holds one row of four ints: an id followed by One, Two and Three. ReadBuff reads them in that
 * order from a ByteBuffer; WriteBuff writes nothing and returns true.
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

public class T_cardshowBean : BeanExcel
{
	private int id;
	private int one;
	private int two;
	private int three;

	public T_cardshowBean()
	{
	}

	public override bool ReadBuff(ByteBuffer buf)
	{
		id = ReadInt(buf);
		// one, two and three are read by position, so swapping these lines swaps the values
		// between properties without any error.
		one = ReadInt(buf);
		two = ReadInt(buf);
		three = ReadInt(buf);

		return true;
	}

	public override bool WriteBuff(ByteBuffer buf)
	{
		return true;
	}

    /// <summary>
    /// 卡牌表现id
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
    /// 展现方式
    /// </summary>
    public int One
	{
		get
		{ 
		return one;
		}

		set
        {  
            one = value;
		}

	}

    /// <summary>
    /// 点击方式
    /// </summary>
    public int Two
	{
		get
		{ 
		return two;
		}

		set
        {  
            two = value;
		}

	}

    /// <summary>
    /// 展示特效
    /// </summary>
    public int Three
	{
		get
		{ 
		return three;
		}

		set
        {  
            three = value;
		}

	}

}
#endregion
