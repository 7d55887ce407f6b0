/// <summary>
/// Pre-battle screen kinds; None and 无 share the value 0.
/// </summary>
public enum 战斗前页面类型
{
	None,
	无 = None,
	PVE,
	金库,
	流星拳赛,
	娱乐赛,
	积分赛,
	星海,
	周赛
}
