/// <summary>
/// Tutorial stage constants; PVE奖励结算 is stage 7.
/// </summary>
public static class 新手引导阶段
{
	public const int PVE奖励结算 = 7;
}
