/// <summary>
/// 任务
/// </summary>
public class Achievement
{
    /// <summary>
    /// 任务名称
    /// </summary>
    public 任务枚举 AchieveEnum;

    /// <summary>
    /// 任务达成
    /// </summary>
    public bool AchieveIsFinish;

    /// <summary>
    /// 任务是否领取
    /// </summary>
    public bool AchieveIsGetReward;

    /// <summary>
    /// 任务完成 当前数
    /// </summary>
    public int AchieveIsTaskIndex;
}
