/*
 * Holds one card-shop table row of six ints and seven strings. ReadBuff reads them from a
 * ByteBuffer in one fixed sequence and always returns true; WriteBuff writes nothing and also
 * returns true. Every property is a plain accessor, so values such as Race or NoneCard stay raw
 * strings, and splitting or lookup is up to the caller.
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

public class T_cardshopBean : BeanExcel
{
	private int id;
	private string name;
	private int num;
	private int unlock;
	private int free;
	private string race;
	private string noneCard;
	private int mark;
	private string picture;
	private string extractPic;
	private string cardDes;
	private string cardDes2;
	private int max;

	public T_cardshopBean()
	{
	}

	public override bool ReadBuff(ByteBuffer buf)
	{
		// The sequence int, string, int, int, int, string, string, int, string, string, string,
		// string, int must match the data; inserting a column anywhere shifts every later read.
		id = ReadInt(buf);
		name = ReadString(buf);
		num = ReadInt(buf);
		// unlock and free are read as plain ints with no range checks.
		unlock = ReadInt(buf);
		free = ReadInt(buf);
		race = ReadString(buf);
		noneCard = ReadString(buf);
		mark = ReadInt(buf);
		// picture and extractPic are stored as given; nothing here checks them against loadable
		// resources.
		picture = ReadString(buf);
		extractPic = ReadString(buf);
		// cardDes and cardDes2 are separate strings; neither is derived from the other.
		cardDes = ReadString(buf);
		cardDes2 = ReadString(buf);
		max = ReadInt(buf);

		return true;
	}

	/// <summary>
	/// Reports success without writing any field.
	/// </summary>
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
    /// 数量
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
    /// unlock
    /// </summary>
    public int Unlock
	{
		get
		{ 
		return unlock;
		}

		set
        {  
            unlock = value;
		}

	}

    /// <summary>
    /// free
    /// </summary>
    public int Free
	{
		get
		{ 
		return free;
		}

		set
        {  
            free = value;
		}

	}

    /// <summary>
    /// 种族
    /// </summary>
    public string Race
	{
		get
		{ 
		return race;
		}

		set
        {  
            race = value;
		}

	}

    /// <summary>
    /// noneCard
    /// </summary>
    public string NoneCard
	{
		get
		{ 
		return noneCard;
		}

		set
        {  
            noneCard = value;
		}

	}

    /// <summary>
    /// 除标
    /// </summary>
    public int Mark
	{
		get
		{ 
		return mark;
		}

		set
        {  
            mark = value;
		}

	}

    /// <summary>
    /// 图片
    /// </summary>
    public string Picture
	{
		get
		{ 
		return picture;
		}

		set
        {  
            picture = value;
		}

	}

    /// <summary>
    /// 图片2
    /// </summary>
    public string ExtractPic
	{
		get
		{ 
		return extractPic;
		}

		set
        {  
            extractPic = value;
		}

	}

    /// <summary>
    /// cardDes
    /// </summary>
    public string CardDes
	{
		get
		{ 
		return cardDes;
		}

		set
        {  
            cardDes = value;
		}

	}

    /// <summary>
    /// cardDes2
    /// </summary>
    public string CardDes2
	{
		get
		{ 
		return cardDes2;
		}

		set
        {  
            cardDes2 = value;
		}

	}

    /// <summary>
    /// 上限
    /// </summary>
    public int Max
	{
		get
		{ 
		return max;
		}

		set
        {  
            max = value;
		}

	}

}
#endregion
