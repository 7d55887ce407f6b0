/// <summary>
/// 排行榜配置
/// </summary>
public class RankListConfig
{
    /// <summary>
    /// 标题索引
    /// </summary>
    public int titleIndex;
    /// <summary>
    /// 标题名称
    /// </summary>
    public string titleName;
    /// <summary>
    /// secondName and secondId are separate arrays; this class does not keep their lengths equal.
    /// </summary>
    public string[] secondName;
    public int[] secondId;
    public string RankName;
    /// <summary>
    /// 子项图片
    /// </summary>
    public string secondIcon;
}
