/*
 * Shows one deck as a UI entry (name, card count out of 30, up to two race icons and a highlight)
 * and, when clicked, makes that deck the player's current deck. Each instance works by 当前类型:
 * 选卡类型.界面显示 entries mirror whatever deck Player.当前套牌编号 points at and ignore clicks, while 实例选择
 * entries show the fixed deck passed to Refresh and light their highlight when it is the selected
 * one. Selection is shared through Player.当前套牌编号 and the EventType.玩家选择卡组 broadcast, so every
 * listening entry updates when any one is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleDeck : MonoBehaviour {
    public Image imageDeck;
    public Image imageHightlight;
    public Text textName;
    public Text textNum;
    public Button buttonDeck;
    public Image imageDeckRace1;
    public Image imageDeckRace2;
    public Text textDeckRace1;
    public Text textDeckRace2;

    public 套牌 deck;
    /// <summary>
    /// -1 is the default; 界面显示 entries keep -1 because they follow the current deck instead of
    /// owning a slot.
    /// </summary>
    public int 套牌编号 = -1;
    public 选卡类型 当前类型;

    void Start()     {
        if (buttonDeck != null) {
            buttonDeck.onClick.AddListener(选择当前卡组);
        }

        // 当前类型 must already be set when Start runs, because it decides which handler is registered
        // here, and OnDestroy uses it again to choose which handler to remove.
        if (当前类型 == 选卡类型.界面显示) {
            FOTEventDispatch.RegisterEvent(EventType.玩家选择卡组, 刷新当前卡组);  //用于刷新套牌选择界面作用
             刷新当前卡组();
        }
        else {
            FOTEventDispatch.RegisterEvent(EventType.玩家选择卡组, ChangeState);  //用于刷新背景色
        }
    }

    private void OnEnable()     {
         刷新当前卡组();
        ChangeState();
    }

    public void Refresh(套牌 mDeck, int index = -1,选卡类型 类型=选卡类型.实例选择)     {
        套牌编号 = index;
        deck = mDeck;
        当前类型 = 类型;
        textName.text = deck.名称;
        // A count below 30 is wrapped in a color tag, e.g. 12 cards shows a colored "12" before
        // "/30", while 30 or more shows plain text.
        if (deck.Deck.Count < 30) {
            textNum.text = UITool.添加颜色("#A40000", deck.Deck.Count.ToString()) + "/" + 30;
        }
        else {
            textNum.text = deck.Deck.Count + "/" + 30;
        }
        // A negative race value hides the icon and the count for that slot.
        if (deck.种族1 >= 0) {
            imageDeckRace1.sprite = CustomResources.GetSpriteByName("RaceIcons/btn_race_img" + deck.种族1 + "_L");
            textDeckRace1.text = deck.Race1Num.ToString();
            imageDeckRace1.gameObject.SetActive(true);
        }
        else {
            imageDeckRace1.gameObject.SetActive(false);
        }

        if (deck.种族2 >= 0) {
            imageDeckRace2.sprite = CustomResources.GetSpriteByName("RaceIcons/btn_race_img" + deck.种族2 + "_L");
            textDeckRace2.text = deck.Race2Num.ToString();
            imageDeckRace2.gameObject.SetActive(true);
        }
        else {
            imageDeckRace2.gameObject.SetActive(false);
        }

        ChangeState();
    }

    public void ChangeState(object ob = null)     {
        if (当前类型==选卡类型.实例选择) {
            // Only 实例选择 entries drive the highlight; other modes leave it unchanged.
            imageHightlight.enabled = 套牌编号 == Player.当前套牌编号;
        }
    }

    public void 选择当前卡组()     {
        if (当前类型==选卡类型.界面显示) {
            return;
        }
        Player.当前套牌编号 = 套牌编号;
        // An index out of range of 套牌列表, including the default -1, falls back to 0 before it is
        // saved per account and broadcast.
        if (Player.当前套牌编号 >= Player.玩家数据.套牌列表.Count || Player.当前套牌编号 < 0) {
            Player.当前套牌编号 = 0;
        }
        PlayerPrefs.SetInt(ClientSetting.Account + "DeckIndex", Player.当前套牌编号);
        ChangeState();
        FOTEventDispatch.BroardcastEvent(EventType.玩家选择卡组, null);
    }

    //刷新套牌选择界面用
    public void 刷新当前卡组(object ob = null)     {
        // Clamps the shared index the same way before indexing 套牌列表, so an unset or out-of-range
        // index reads deck 0.
        if  (Player.当前套牌编号 >=  Player.玩家数据.套牌列表.Count || Player.当前套牌编号 < 0) {
            Player.当前套牌编号 = 0;
        }
        if (当前类型==选卡类型.界面显示) {
            Refresh( Player.玩家数据.套牌列表[Player.当前套牌编号], -1, 选卡类型.界面显示);
        }
    }

    private void OnDestroy()     {
        if (当前类型==选卡类型.界面显示) {
            FOTEventDispatch.UnregisterEvent(EventType.玩家选择卡组, 刷新当前卡组);  //用于刷新套牌选择界面作用
        }
        else {
            FOTEventDispatch.UnregisterEvent(EventType.玩家选择卡组, ChangeState);  //用于刷新背景色
        }
    }
}
