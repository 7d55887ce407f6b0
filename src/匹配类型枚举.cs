/// <summary>
/// Match kinds 娱乐赛, 积分赛 and 段位赛, valued 0 to 2.
/// </summary>
public enum 匹配类型枚举
{
	娱乐赛,
	积分赛,
	段位赛
}
