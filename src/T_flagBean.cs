/*
 * Holds one row with an int id and a pic string, which ReadBuff reads in that order from a
 * ByteBuffer; WriteBuff writes nothing and returns true.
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

public class T_flagBean : BeanExcel
{
	private int id;
	private string pic;

	public T_flagBean()
	{
	}

	public override bool ReadBuff(ByteBuffer buf)
	{
		id = ReadInt(buf);
		// pic is stored as read, with no check that it names an existing asset.
		pic = ReadString(buf);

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
    /// pic
    /// </summary>
    public string Pic
	{
		get
		{ 
		return pic;
		}

		set
        {  
            pic = value;
		}

	}

}
#endregion
