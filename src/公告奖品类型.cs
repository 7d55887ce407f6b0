/// <summary>
/// Prize kinds an announcement can carry: gold, dust, stamina or a card.
/// </summary>
public enum 公告奖品类型
{
    金币,
    粉尘,
    体力,
    卡牌,
}
