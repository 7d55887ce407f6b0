/// <summary>
/// Card rarity from 普通 (0) up to 传说 (3), stored on dCard.
/// </summary>
public enum 卡牌稀有度
{
    普通 = 0,
    稀有,
    史诗,
    传说
}
