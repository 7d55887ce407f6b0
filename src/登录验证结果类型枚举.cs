/// <summary>
/// Login verification outcome: 成功 (0) or 验证失败 (1).
/// </summary>
public enum 登录验证结果类型枚举
{
    成功,
    验证失败,
}
