/*
 * Holds one arena rank row of eleven values, mixing ints with rank, icon and reward strings.
 * ReadBuff reads them from a ByteBuffer in one fixed order and always returns true. WriteBuff
 * writes nothing but also returns true, so rows can be read but not serialized through this class.
 * Each field has a plain get/set property with no validation.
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

public class T_arenaRankBean : BeanExcel
{
	private int id;
	private string rank;
	private string icon;
	private int exp;
	private int deduct;
	private string reward;
	private int max_exp;
	private int ranktype;
	private int star;
	private int star_max;
	private int expcharge;

	public T_arenaRankBean()
	{
	}

	public override bool ReadBuff(ByteBuffer buf)
	{
		// The order int, string, string, int, int, string, int, int, int, int, int must match the
		// data exactly; any change here misaligns every later value.
		id = ReadInt(buf);
		rank = ReadString(buf);
		icon = ReadString(buf);
		exp = ReadInt(buf);
		deduct = ReadInt(buf);
		// reward stays a raw string and is not parsed here.
		reward = ReadString(buf);
		max_exp = ReadInt(buf);
		ranktype = ReadInt(buf);
		// star and star_max are read independently; nothing checks that star stays within
		// star_max.
		star = ReadInt(buf);
		star_max = ReadInt(buf);
		expcharge = ReadInt(buf);

		return true;
	}

	/// <summary>
	/// Returns true without writing, so a caller that serializes rows gets empty output that still
	/// reports success.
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
    /// 排名段
    /// </summary>
    public string Rank
	{
		get
		{ 
		return rank;
		}

		set
        {  
            rank = value;
		}

	}

    /// <summary>
    /// 头像部分
    /// </summary>
    public string Icon
	{
		get
		{ 
		return icon;
		}

		set
        {  
            icon = value;
		}

	}

    /// <summary>
    /// 结算增加末尾积分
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
    /// 结算scv_召回
    /// </summary>
    public int Deduct
	{
		get
		{ 
		return deduct;
		}

		set
        {  
            deduct = value;
		}

	}

    /// <summary>
    /// 守擂奖励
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

    /// <summary>
    /// 最3个排名末尾积分上限
    /// </summary>
    public int Max_exp
	{
		get
		{ 
		return max_exp;
		}

		set
        {  
            max_exp = value;
		}

	}

    /// <summary>
    /// 排名类型
    /// </summary>
    public int Ranktype
	{
		get
		{ 
		return ranktype;
		}

		set
        {  
            ranktype = value;
		}

	}

    /// <summary>
    /// 星级
    /// </summary>
    public int Star
	{
		get
		{ 
		return star;
		}

		set
        {  
            star = value;
		}

	}

    /// <summary>
    /// 星级上限
    /// </summary>
    public int Star_max
	{
		get
		{ 
		return star_max;
		}

		set
        {  
            star_max = value;
		}

	}

    /// <summary>
    /// 充值获得主人积分
    /// </summary>
    public int Expcharge
	{
		get
		{ 
		return expcharge;
		}

		set
        {  
            expcharge = value;
		}

	}

}
#endregion
