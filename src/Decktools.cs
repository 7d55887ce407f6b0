/*
 * Recomputes a deck's derived fields from its list of card ids. These are whether the deck is
 * usable, its combat power summed by rarity, and at most two races with their card counts.
 */
using System.Collections.Generic;

public class DeckTools
{
    public static void 重算套牌(套牌 newDeck)
    {
        // A null list is replaced by an empty one and the method returns early, so 可用, 战斗力 and the
        // race fields keep their old values.
        if (newDeck.Deck == null)
        {
            newDeck.Deck = new List<int>();
            return;
        }

            newDeck.可用 = newDeck.Deck.Count >= GameDatas.clientGameData.卡组张数限制;
            var temp = new Dictionary<种族枚举, int>();
            newDeck.战斗力 = 0;
            newDeck.种族1 = -1;
            newDeck.种族2 = -1;
            foreach (var i in newDeck.Deck)
            {
                dCard tempCard = null;
                // Ids missing from Cards_Dic are skipped and add no combat power.
                if (!GameDatas.Cards_Dic.TryGetValue(i, out tempCard))
                    continue;
                if (temp.ContainsKey(tempCard.种族))
                    temp[tempCard.种族]++;
                else
                {
                    // Once two races are known, a card of a third race is skipped and adds nothing
                    // to 战斗力. For example, with races X, Y and Z met in that order, every Z card
                    // is dropped.
                    if (temp.Count >= 2)
                        continue;
                    temp.Add(tempCard.种族, 1);
                }
                newDeck.战斗力 += GameDatas.clientGameData.稀有度对应战斗力[(int) tempCard.稀有度];
            }
            foreach (var i in temp)
            {
                if (newDeck.种族1 == -1)
                {
                    newDeck.种族1 = (int) i.Key;
                    newDeck.Race1Num = i.Value;
                }
                else
                {
                    newDeck.种族2 = (int) i.Key;
                    newDeck.Race2Num = i.Value;
                }
            }
            
    }
}
