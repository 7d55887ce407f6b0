/// <summary>
/// Card selection kinds: 界面显示 (0) or 实例选择 (1).
/// </summary>
public enum 选卡类型
{
	界面显示,
	实例选择
}
