public enum 效应范围
{
    十字
}
