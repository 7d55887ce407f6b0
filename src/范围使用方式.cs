// The value is also a count: 0 = every target, n = n random targets.
public enum 范围使用方式
{
    全部 = 0,
    范围内随机1 = 1
}
