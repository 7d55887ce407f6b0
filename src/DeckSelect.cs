/*
 * Builds the deck picker from the player's deck list. It creates list items only when more are
 * needed and reuses them on later calls.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using FistNet;
using System;

public class DeckSelect : MonoBehaviour
{
    public GameObject prefabBattleDeck;
    public RectTransform groupDeckTran;
    public GameObject MaskObj;
    private List<BattleDeck> deckList = new List<BattleDeck>();
    private static DeckSelect _Instance=null;
    public static DeckSelect Instance
    {
        get
        {
            return _Instance;
        }
    }

    void Awake()
    {
        _Instance = this;
        ShowDeckList();
    }

    // Use this for initialization
    void Start()
    {
      
    }

    public void ShowDeckList(Transform content=null)
    {
        
        // With the default null argument, as when called from Awake, the panel is moved to the
        // scene root.
        transform.SetParent(content);
        // The saved deck index is stored per account. It falls back to 0 when missing or when it
        // is no longer inside the deck list.
        Player.当前套牌编号 = PlayerPrefs.GetInt(ClientSetting.Account + "DeckIndex", 0);
        if (Player.当前套牌编号 >= Player.玩家数据.套牌列表.Count)
        {
            Player.当前套牌编号 = 0;
        }
        // Only the shortfall is created: 5 decks with 3 existing items adds 2. When there are
        // fewer decks than items, the count is negative, nothing is created, and the extra items
        // are hidden below.
        var deckCount = Player.玩家数据.套牌列表.Count - deckList.Count;
        for (int i = 0; i < deckCount; i++)
        {
            GameObject deckObj = Instantiate(prefabBattleDeck);
            deckObj.transform.SetParent(groupDeckTran);
            deckObj.transform.localScale = Vector3.one;
            deckList.Add(deckObj.GetComponent<BattleDeck>());
        }
        for (int i = 0; i < deckList.Count; i++)
        {
            if (i >= Player.玩家数据.套牌列表.Count)
            {
                deckList[i].gameObject.SetActive(false);
                continue;
            }
            deckList[i].gameObject.SetActive(true);
            deckList[i].Refresh(Player.玩家数据.套牌列表[i], i, 选卡类型.实例选择);
        }
        // Each deck gets 150 units of height, so 4 decks make the content 600 tall.
        groupDeckTran.sizeDelta = new Vector2(groupDeckTran.sizeDelta.x, 150 * Player.玩家数据.套牌列表.Count);
        MaskObj.SetActive(true);
    }
}
