/// <summary>
/// Feature identifiers; 粉尘黑市 is the only member, with value 0.
/// </summary>
public enum 功能枚举
{
	粉尘黑市
}
