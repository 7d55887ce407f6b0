public enum 效应条件
{
    无
}
