/*
 * The game's build version, sent with each login and reconnect.
 */
public static class Global
{
    public const int 游戏大版本号 = 1;
    public const int 游戏中版本号 = 0;
}
