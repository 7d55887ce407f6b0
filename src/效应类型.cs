public enum 效应类型
{
    无,
    自己获得固定卡牌,
    传承
}
