public enum 效果数据
{
    固定数值
}
