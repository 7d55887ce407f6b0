// The game server's stand-in: an account and its player, kept in memory.
public class Account
{
    public readonly string 账号;
    public string 密码;
    public string 电子邮件;
    /// <summary>The session token of the current login, null when logged out.</summary>
    public string Token;
    /// <summary>The password recovery code, 0 when none is outstanding.</summary>
    public int 验证码;
    /// <summary>Null until the character is created.</summary>
    public string 玩家名称;
    public 玩家存档数据 存档;
    public Session Session;

    public Account(string 账号)
    {
        this.账号 = 账号;
    }
}
