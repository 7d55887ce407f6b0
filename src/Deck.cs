/*
 * A deck slot in the deck list. RefreshDeck writes a 套牌's name, race icons and race counts into
 * the slot, and the info button asks CardControl to open the deck at DeckIndex. RefreshDeck also
 * changes the 套牌 it is given: it fills in a missing name, localizes the name 新手卡组, gives a null
 * card list an empty one, and runs DeckTools.重算套牌 before reading the race fields. The name turns
 * red when the deck is missing or has fewer than 30 cards.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

//套牌的展示
public class Deck : MonoBehaviour
{
    public Text DeckNameText;
    public Button DeckInfoBtn;
    public Image DeckImage;
    public int DeckIndex;
    private string DeckName;
    public Text CardsNumText;
    public Image Race1Icon;
    public Image Race2Icon;
    public Text Race1NumText;
    public Text Race2NumText;
    public TweenScale tipScale;
    public TweenPosition tween;

    private Color32 normalColor = new Color32(49, 28, 7, 255);
    private Color32 redColor = new Color32(146, 38, 38, 255);
   
    void Awake()
    {
        DeckInfoBtn.onClick.AddListener(ShowDeckInfo);
        // Sets a starting count text; RefreshDeck does not touch CardsNumText.
        CardsNumText.text = UITool.添加颜色("#A40000", "0") + "/" + 30;
    }
    public void init()
    {
        tween.enabled = true;
    }

    public TweenPosition getTween()
    {
        return tween;
    }

    public void ShowDeckInfo()
    {
        if (CardControl.Instance!=null)
        {
            CardControl.Instance.ShowCurrentDeck(DeckIndex);
            // The tip is hidden the first time the slot is opened.
            if (tipScale.gameObject.activeInHierarchy)
            {
                tipScale.gameObject.SetActive(false);
            }
        }
    }

    public  void RefreshDeck(int index,套牌 DeckTemp)
    {
        // A DeckTemp.名称 of null is replaced by the localized unnamed text and written back into
        // the deck.
        if (DeckTemp != null && DeckTemp.名称==null)
        {
            DeckTemp.名称 = LanguageTool.GetTextByKey("未命名卡组");
            DeckNameText.text = LanguageTool.GetTextByKey("未命名卡组");
        }
        else if (DeckTemp != null && DeckTemp.名称.Equals("新手卡组"))
        {
            DeckTemp.名称 = LanguageTool.GetTextByKey("新手卡组");
            DeckNameText.text = LanguageTool.GetTextByKey("新手卡组");
        }
        // This final assignment decides the shown name; a null deck shows the localized unnamed
        // text.
        DeckNameText.text = DeckTemp != null ? DeckTemp.名称 : LanguageTool.GetTextByKey("未命名卡组");
        DeckName = DeckNameText.text;
        DeckIndex = index;

        // An empty slot shows no race icons and a red name, and returns before the recompute.
        if (DeckTemp == null || DeckTemp.Deck == null)
        {
            Race2Icon.gameObject.SetActive(false);
            Race1Icon.gameObject.SetActive(false);
            DeckNameText.color = redColor;

            if (DeckTemp != null && DeckTemp.Deck == null)
            {
                DeckTemp.Deck = new List<int>();
            }
            return;
        }

        DeckTools.重算套牌(DeckTemp);

        // A negative race value means no race. With one race, its icon and count go in the Race2
        // slot, for example 种族1 2 and 种族2 -1 shows only Race2Icon with Race1Num.
        if (DeckTemp.种族2 >= 0)
        {
            Race2Icon.sprite = CustomResources.GetSpriteByName("RaceIcons/btn_race_img" + DeckTemp.种族2 + "_L");
            Race2NumText.text = DeckTemp.Race2Num + "";
            Race2Icon.gameObject.SetActive(true);

            Race1Icon.sprite = CustomResources.GetSpriteByName("RaceIcons/btn_race_img" + DeckTemp.种族1 + "_L");
            Race1NumText.text = DeckTemp.Race1Num + "";
            Race1Icon.gameObject.SetActive(true);
        }
        else if (DeckTemp.种族1 >= 0)
        {
            Race2Icon.sprite = CustomResources.GetSpriteByName("RaceIcons/btn_race_img" + DeckTemp.种族1 + "_L");
            Race2NumText.text = DeckTemp.Race1Num + "";
            Race2Icon.gameObject.SetActive(true);
            Race1Icon.gameObject.SetActive(false);
        }
        else
        {
            Race2Icon.gameObject.SetActive(false);
            Race1Icon.gameObject.SetActive(false);
        }

        // Example: 29 cards shows the red name, and 30 or more shows the normal colour.
        if (DeckTemp.Deck.Count < 30)
        {
            DeckNameText.color = redColor;
        }
        else
        {
            DeckNameText.color = normalColor;
        }
    }
}
