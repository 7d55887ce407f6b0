// How an effect's 参数 becomes its value when the batch is recorded.
public enum 效果数据
{
    固定数值,
    每个本轮死亡单位
}
