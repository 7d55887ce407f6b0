/*
 * Drives a paged card-piece browser. Awake wires the buttons, toggles, race and mana filters and
 * card slots, and OnEnable rebuilds the player's piece list from Player.玩家数据.碎片 and then the race
 * filter row. Every toggle, filter or page change calls RefreshCardAll. RefreshCardAll pins pieces
 * 101 and 102 in the leading slots and filters the rest by rarity toggle, type toggle, mana and
 * 种族. It then recomputes the page count, sorts with CardPieceSortFunc and fills the remaining
 * slots. CardPieceSortFunc puts first the pieces that can be compounded, judged from the player's
 * owned cards and piece counts.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class UICardPieceForm : MonoBehaviour
{
    Transform m_transform;
    Button prePageBtn;
    Button nextPageBtn;
    Transform RaceFilterTrans;
    Button m_closeBtn;
    Toggle m_selectMagicPiece;
    Toggle m_selectMonsterPiece;
    Toggle m_selectPurplePiece;
    Toggle m_selectOrangePiece;

    Text pageNumText;

    GameObject RaceGroovePrefab;

	/// <summary>
	/// 1-based current page; RefreshCardAll clamps it into 1..pageMax.
	/// </summary>
	int pageNow = 1;
    int pageMax = 1;

    /// <summary>
    /// These two piece IDs are never paged with the others; RefreshCardAll pins them in the leading
    /// slots instead.
    /// </summary>
    public const int WanNengCardPurpleID = 101;
    public const int WanNengCardOrangeID = 102;

    // 种族过滤器
    int RaceCount;
    /// <summary>
    /// -1 means no 种族 filter; otherwise it holds a value compared against (int)dCardInfo.种族.
    /// </summary>
    int RaceCache = -1;
    List<int> RaceList = new List<int>();
	List<RaceFilter> mRaceFilterList = new List<RaceFilter>();

    // 法力过滤器
    int ManaCache = -1;
	List<ManaFilter> mManaFilterList = new List<ManaFilter>();

    // 翻页卡牌集合
    List<CardOfPlayer> displayCardList = new List<CardOfPlayer>();
    /// <summary>
    /// Every key of the player's 碎片 dictionary, including entries whose count is zero.
    /// </summary>
    List<int> pieceAllList = new List<int>();
    /// <summary>
    /// One CardInfo per card ID with a positive piece count, rebuilt by RefreshPlayerList.
    /// </summary>
    List<CardInfo> pieceOfPlayerList = new List<CardInfo>();
    /// <summary>
    /// Filtered and sorted result that the page slots read from; rebuilt on each RefreshCardAll.
    /// </summary>
    List<CardInfo> pieceDisplayList = new List<CardInfo>();

    void Awake()
    {
        m_transform = transform;
        prePageBtn = m_transform.Find("CardShow/PreButton").GetComponent<Button>();
        nextPageBtn = m_transform.Find("CardShow/NextButton").GetComponent<Button>();
        RaceFilterTrans = m_transform.Find("CardShow/Race/RaceMask/RacePanel/RaceFilter");
        m_closeBtn = m_transform.Find("CardShow/close").GetComponent<Button>();
        m_selectMagicPiece = m_transform.Find("CardShow/Bg/MagicToggle").GetComponent<Toggle>();
        m_selectMonsterPiece = m_transform.Find("CardShow/Bg/MonsterToggle").GetComponent<Toggle>();
        m_selectPurplePiece = m_transform.Find("CardShow/Bg/PurposeToggle").GetComponent<Toggle>();
        m_selectOrangePiece = m_transform.Find("CardShow/Bg/OrangeToggle").GetComponent<Toggle>();
        pageNumText = m_transform.Find("CardShow/GroupBG/Page/PageNum").GetComponent<Text>();
        // Must be loaded before InitAllInfo, which instantiates one copy per race slot.
        RaceGroovePrefab = CustomResources.GetPrefabByName("RaceGroove") as GameObject;

        InitAllInfo();
    }

    void Start()
    {
    }

    void Update()
    {

    }

    void OnEnable()
    {
        // Piece data is rebuilt first so RefreshRaceList works from the current RaceList.
        RefreshPlayerList();
        RefreshRaceList();
    }

    void InitAllInfo()
    {
        // Both this count and the loop below use the enum length minus one, so mRaceFilterList
        // holds exactly RaceCount filters.
        RaceCount = Enum.GetValues(typeof(种族枚举)).Length - 1;
		pageNow = 1;

        prePageBtn.onClick.AddListener(PrePageOnClick);
        nextPageBtn.onClick.AddListener(NextPageOnClick);
        m_closeBtn.onClick.AddListener(onClose);

        // RefreshCardAll takes a bool only to match the toggles' onValueChanged signature; the
        // value is not read.
        m_selectMagicPiece.onValueChanged.AddListener(RefreshCardAll);
        m_selectMonsterPiece.onValueChanged.AddListener(RefreshCardAll);
        m_selectPurplePiece.onValueChanged.AddListener(RefreshCardAll);
        m_selectOrangePiece.onValueChanged.AddListener(RefreshCardAll);

        // 种族过滤器
		for (int i = 0; i < Enum.GetValues(typeof(种族枚举)).Length - 1; i++)
		{
			// Appends one zero to the shared Player list per slot, so each call of InitAllInfo
			// grows that list.
			Player.各个种族卡牌数量.Add(0);

			GameObject RaceGroove = GameObject.Instantiate(RaceGroovePrefab);
			RaceFilter rFilter = RaceGroove.GetComponent<RaceFilter>();
			rFilter.SelectRace = SelectRaceOnClick;
			mRaceFilterList.Add(rFilter);
			RaceGroove.transform.SetParent(RaceFilterTrans);
			RaceGroove.transform.localScale = Vector3.one;
		}

		Transform ManaListTrans = m_transform.Find("CardShow/ManaList");

		for (int i = 0; i < ManaListTrans.childCount; i++)
		{
			// Each ManaList child must carry a ManaFilter; its clicks call back into
			// SelectManaOnClick.
			ManaFilter mFilter = ManaListTrans.GetChild(i).GetComponent<ManaFilter>();
			mFilter.SelectMana = SelectManaOnClick;
			mManaFilterList.Add(mFilter);
		}

        Transform CardGroupTrans = m_transform.Find("CardShow/GroupBG/CardGroup");

        for (int i = 0; i < CardGroupTrans.childCount; i++)
        {
            CardOfPlayer cardOfPlayer = CardGroupTrans.GetChild(i).GetComponent<CardOfPlayer>();
            // Slot order follows the CardGroup child order and decides which position on a page
            // each slot shows.
            cardOfPlayer.m_cardType = CardOfPlayer.CardType.CardPiece;
            displayCardList.Add(cardOfPlayer);
        }

        RefreshPlayerList();
    }

    void PrePageOnClick()
    {
        // While the guide panel is active, the previous button does nothing.
        if (Guide.Instance != null && Guide.Instance.Main.activeInHierarchy)
        {
            return;
        }

        if (pageNow > 1)
        {
            pageNow--;
        }

        RefreshCardAll();
    }

    void NextPageOnClick()
    {
        // During the guide the page is set to 2 without a refresh; the next RefreshCardAll shows
        // that page.
        if (Guide.Instance != null && Guide.Instance.Main.activeInHierarchy)
        {
            pageNow = 2;
            return;
        }

        if (pageNow < pageMax)
        {
            pageNow++;
        }

        RefreshCardAll();
    }

    void onClose()
    {
        gameObject.SetActive(false);
    }

    void SelectRaceOnClick(int raceIndex)
    {
        // Deselects the filter that matches the current RaceCache before switching; a new 种族 also
        // returns to the first page.
        mRaceFilterList.Find(s => s.RaceIndex == RaceCache).CancelSelect();

        RaceCache = raceIndex;

        pageNow = 1;

        RefreshCardAll();
    }

    void SelectManaOnClick(int manaIndex)
    {
        // Unlike the race filter, the page is kept; RefreshCardAll clamps it if the filtered list
        // becomes shorter.
        ManaCache = manaIndex;

        for (int i = 0; i < mManaFilterList.Count; i++)
        {
            if (mManaFilterList[i].ManaFilterIndex != manaIndex)
            {
                mManaFilterList[i].CancelSelect();
            }
        }

        RefreshCardAll();
    }

    /// <summary>
    /// Only rebuilds data; it does not refresh the race row or the slots, so callers must do that
    /// separately.
    /// </summary>
    public void RefreshPlayerList()
    {
        pieceOfPlayerList.Clear();
        RaceList.Clear();
        pieceAllList.Clear();

        HashSet<int> hash = new HashSet<int>();
        // Keys are piece IDs, also passed as card IDs to DBtools.GetCardMod; values are the piece
        // counts the player owns.
        Dictionary<int,int> pieceDict = Player.玩家数据.碎片;
        foreach (var pieceID in pieceDict)
        {
            var pieceCardInfo = SrcFactory.t_cardpieceContainer.GetBean(pieceID.Key);  
            CardInfo copyInfo = UITool.GetCardInfo(DBtools.GetCardMod(pieceID.Key));
            if (copyInfo == null) { continue; }
            // hasNum holds the piece count from the piece table, which CardPieceSortFunc also
            // compares with the player's pieces; CardNum is the owned count.
            copyInfo.hasNum = pieceCardInfo.Num;
            copyInfo.CardNum = pieceID.Value;
            // -1 is the no-filter entry; it is added once any piece resolves, even when every
            // count is zero.
            if (!RaceList.Contains(-1))
            {
                RaceList.Add(-1);
            }
            if (copyInfo.CardNum > 0 && !RaceList.Contains((int)copyInfo.dCardInfo.种族))
            {
                RaceList.Add((int)copyInfo.dCardInfo.种族);
            }
            // Zero-count pieces stay out of the browsable list but still go into pieceAllList.
            if (!hash.Contains(copyInfo.dCardInfo.ID)  && copyInfo.CardNum > 0)
            {
                hash.Add(copyInfo.dCardInfo.ID);
                pieceOfPlayerList.Add(copyInfo);
            }
            if (!pieceAllList.Contains(pieceID.Key))
            {
                pieceAllList.Add(pieceID.Key);
            }
        }

        // Ascending order puts -1 first, so whenever pieces exist the first race slot is the
        // no-filter entry.
        RaceList.Sort();
    }

    void RefreshRaceList()
    {
        // Drops a selection that no longer appears in RaceList, so no filter points at a 种族 with
        // no pieces.
        if (!RaceList.Contains(RaceCache))
        {
            RaceCache = -1;
        }
        List<int> temp = new List<int>();

        // temp starts as every slot index and loses each value shown from RaceList; the values
        // left over supply the locked icons.
        for (int i = 0; i < RaceCount; i++)
        {
            temp.Add(i);
        }

        for (int i = 0; i < RaceCount; i++)
        {
            // The first RaceList.Count slots show the available 种族 values in sorted order, and
            // only the one equal to RaceCache is marked selected.
            if (i < RaceList.Count)
            {
                int temRaceIndex = -1;
                temRaceIndex = RaceList[i];
                if (RaceCache == temRaceIndex)
                {
                    mRaceFilterList[i].isSelected = true;
                }
                else
                {
                    mRaceFilterList[i].isSelected = false;
                }
                mRaceFilterList[i].Refresh(temRaceIndex);
                temp.Remove(temRaceIndex);
            }
            else
            {
                // Remaining slots are locked, Start is called directly on the filter, and the icon
                // comes from the unused values in temp.
                mRaceFilterList[i].isSelected = false;
                mRaceFilterList[i].isLocked = true;
                mRaceFilterList[i].Start();
                mRaceFilterList[i].IconImage.sprite = CustomResources.GetSpriteByName("RaceIcons/btn_race_img" + temp[i - RaceList.Count] + "_n");
            }
        }
    }

    public void RefreshCardAll(bool isSelect = false)
    {
        // Rebuilt from pieceOfPlayerList on every call, so filters never stack across calls.
        pieceDisplayList.Clear();
        pieceAllList.Sort();

        for (int i = 0; i < pieceOfPlayerList.Count; i++)
        {
            // Pieces 101 and 102 are left out of the paged list and placed in the leading slots
            // below instead.
            if (pieceOfPlayerList[i].dCardInfo.ID == WanNengCardPurpleID || pieceOfPlayerList[i].dCardInfo.ID == WanNengCardOrangeID)
            {
                continue;
            }
            pieceDisplayList.Add(pieceOfPlayerList[i]);
        }

        int index = 0;
        // With exactly one rarity toggle on, only that rarity is kept (purple toggle: 史诗, orange
        // toggle: 传说) and only its matching piece is pinned. With both or neither on, no rarity
        // filter applies, and 102 then 101 are pinned.
        if (m_selectPurplePiece.isOn && !m_selectOrangePiece.isOn)
        {
            pieceDisplayList = pieceDisplayList.FindAll(s => s.dCardInfo.稀有度 == 卡牌稀有度.史诗);
            CardInfo wanneng = pieceOfPlayerList.Find(s => s.dCardInfo.ID == WanNengCardPurpleID);
            if (wanneng != null)
            {
                // The slot is activated explicitly because an earlier call's paging loop may have
                // hidden it.
                displayCardList[0].cardInfo = wanneng;
                displayCardList[0].Refresh();
                if (!displayCardList[0].gameObject.activeInHierarchy)
                {
                    displayCardList[0].gameObject.SetActive(true);
                }
                // index counts the pinned slots; the paging loop starts filling after them.
                index++;
            }
        }
        else if (m_selectOrangePiece.isOn && !m_selectPurplePiece.isOn)
        {
            pieceDisplayList = pieceDisplayList.FindAll(s => s.dCardInfo.稀有度 == 卡牌稀有度.传说);
            CardInfo wanneng = pieceOfPlayerList.Find(s => s.dCardInfo.ID == WanNengCardOrangeID);
            if (wanneng != null)
            {
                displayCardList[0].cardInfo = wanneng;
                displayCardList[0].Refresh();
                if (!displayCardList[0].gameObject.activeInHierarchy)
                {
                    displayCardList[0].gameObject.SetActive(true);
                }

                index++;
            }
        }
        else
        {
            CardInfo wannengOrange = pieceOfPlayerList.Find(s => s.dCardInfo.ID == WanNengCardOrangeID);
            if (wannengOrange != null)
            {
                displayCardList[index].cardInfo = wannengOrange;
                displayCardList[index].Refresh();
                if (!displayCardList[index].gameObject.activeInHierarchy)
                {
                    displayCardList[index].gameObject.SetActive(true);
                }

                index++;
            }


            CardInfo wannengPurple = pieceOfPlayerList.Find(s => s.dCardInfo.ID == WanNengCardPurpleID);
            if (wannengPurple != null)
            {
                displayCardList[index].cardInfo = wannengPurple;
                displayCardList[index].Refresh();
                if (!displayCardList[index].gameObject.activeInHierarchy)
                {
                    displayCardList[index].gameObject.SetActive(true);
                }

                index++;
            }
        }

        int pageCardCount = 8;

        // Each pinned slot takes a place on every page: with both pinned, 6 filtered pieces fit
        // per page.
        pageCardCount = pageCardCount - index;

        // 刷新Magic和Monster过滤器
        if (m_selectMagicPiece.isOn == false && m_selectMonsterPiece.isOn == true)
        {
            pieceDisplayList = pieceDisplayList.FindAll(s => s.dCardInfo.类型 == 卡牌类型.单位);
        }
        else if (m_selectMonsterPiece.isOn == false && m_selectMagicPiece.isOn == true)
        {
            pieceDisplayList = pieceDisplayList.FindAll(s => s.dCardInfo.类型 == 卡牌类型.辅助);
        }

        // 刷新法力值过滤器
        if (ManaCache != -1)
        {
            pieceDisplayList = pieceDisplayList.FindAll(s =>
            {
                // ManaCache 6 matches cost 6 and up, 1 matches cost 1 and below, and any other
                // value matches an exact cost; for example ManaCache 3 keeps only cost 3.
                if (ManaCache == 6 && s.dCardInfo.Cost >= 6)
                {
                    return true;
                }
                if (ManaCache == 1 && s.dCardInfo.Cost <= 1)
                {
                    return true;
                }
                if (ManaCache == -1)
                {
                    return true;
                }
                if (ManaCache == s.dCardInfo.Cost)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }

            );
        }

        // 刷新种族刷新器
        if (RaceCache != -1)
        {
            pieceDisplayList = pieceDisplayList.FindAll(s =>
            {
                if (RaceCache == (int)s.dCardInfo.种族)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            });
        }

        // Ceiling division with a floor of one page: 10 pieces at 6 per page give 1 + 1 + 0 = 2
        // pages, 12 give 2 + 0 + 0 = 2, and 0 give 0 + 0 + 1 = 1.
        pageMax = pieceDisplayList.Count / pageCardCount + (pieceDisplayList.Count % pageCardCount == 0 ? 0 : 1) + (pieceDisplayList.Count == 0 ? 1 : 0);

        // Clamps pageNow into 1..pageMax and hides the previous or next button at each end, so a
        // single page shows neither.
        if (pageNow <= 1)
        {
            pageNow = 1;
            prePageBtn.gameObject.SetActive(false);

            if (pageMax == 1)
            {
                prePageBtn.gameObject.SetActive(false);
            }
        }
        else
        {
            prePageBtn.gameObject.SetActive(true);
        }

        if (pageNow >= pageMax)
        {
            pageNow = pageMax;
            nextPageBtn.gameObject.SetActive(false);

            if (pageMax == 1)
            {
                prePageBtn.gameObject.SetActive(false);
            }
        }
        else
        {
            nextPageBtn.gameObject.SetActive(true);
        }
        pageNumText.text = pageNow + "/" + pageMax;

        // The sort runs after pageMax is known, since sorting cannot change the count, and before
        // the page is sliced.
        pieceDisplayList.Sort(new CardPieceSortFunc());

        int j = 0;
        // Slots after the pinned ones take items from (pageNow - 1) * pageCardCount onward, so
        // page 2 at 6 per page starts at item 6; slots with no item left are hidden.
        for (int i = index; i < displayCardList.Count; i++)
        {
            if (pieceDisplayList.Count > (pageNow - 1) * pageCardCount + j)
            {
                displayCardList[i].cardInfo = pieceDisplayList[(pageNow - 1) * pageCardCount + j];
                if (!displayCardList[i].gameObject.activeInHierarchy)
                {
                    displayCardList[i].gameObject.SetActive(true);
                }
                displayCardList[i].Refresh();
                j++;
            }
            else
            {
                if (displayCardList[i].gameObject.activeInHierarchy)
                {
                    displayCardList[i].gameObject.SetActive(false);
                }
            }
        }
    }
}

/// <summary>
/// Orders pieces with compoundable ones first, then higher 稀有度, lower 种族, lower Cost, and finally
/// higher ID.
/// </summary>
public class CardPieceSortFunc : System.Collections.Generic.IComparer<CardInfo>
{
    public int Compare(CardInfo x, CardInfo y)
    {
        if (x == null && y == null)
        {
            return 1;
        }

        if (x == null)
        {
            return -1;
        }

        if (y == null)
        {
            return 1;
        }
        if (CanCompound(x) > CanCompound(y))
        {
            return -1;
        }
        if (CanCompound(x) < CanCompound(y))
        {
            return 1;
        }
        if (x.dCardInfo.稀有度 > y.dCardInfo.稀有度)
        {
            return -1;
        }
        if (x.dCardInfo.稀有度 < y.dCardInfo.稀有度)
        {
            return 1;
        }
        if (x.dCardInfo.种族 > y.dCardInfo.种族)
        {
            return 1;
        }
        if (x.dCardInfo.种族 < y.dCardInfo.种族)
        {
            return -1;
        }
        if (x.dCardInfo.Cost > y.dCardInfo.Cost)
        {
            return 1;
        }
        if (x.dCardInfo.Cost < y.dCardInfo.Cost)
        {
            return -1;
        }
        if (x.dCardInfo.ID > y.dCardInfo.ID)
        {
            return -1;
        }
        if (x.dCardInfo.ID < y.dCardInfo.ID)
        {
            return 1;
        }
        return 0;
    }

    /// <summary>
    /// Returns 1 when the player holds at least the table's Num pieces and owns fewer copies than
    /// the cap of 1 for 传说 or 3 otherwise; for example, a 史诗 card owned twice with enough pieces
    /// gives 1, and owned three times gives 0.
    /// </summary>
    private int CanCompound(CardInfo cardinfo)
    {
        var cardpieInfo = SrcFactory.t_cardpieceContainer.GetBean(cardinfo.dCardInfo.ID);
        // Copies are counted by scanning the owned-card list for the ID, and this scan is repeated
        // for every comparison.
        int has = Player.玩家数据.拥有卡牌.FindAll(x => x == cardinfo.dCardInfo.ID).Count;
        int max = cardinfo.dCardInfo.稀有度 == 卡牌稀有度.传说 ? 1 : 3;
        if (Player.getPieceCount(cardinfo.dCardInfo.ID, true) >= cardpieInfo.Num && has < max)
        {
            return 1;
        }
        return 0;
    }
}
