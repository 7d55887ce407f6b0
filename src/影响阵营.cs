public enum 影响阵营
{
    我方
}
