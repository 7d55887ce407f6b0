/// <summary>
/// Purchase locations numbered from 1: 粉尘商铺 is 1, 粉尘秘店 is 2.
/// </summary>
public enum 购买位置
{
	粉尘商铺 = 1,
	粉尘秘店 = 2
}
