// Part of the host program that plays the Unity player: the scene table and the prefab table. The
// game's scenes and prefabs are not written; each scene is built here as its root objects with the
// scripts on them, plus the few inspector values and prefab fields the scripts can't run without.
// Everything else is filled by the Unity stand-in's lookups and placeholders.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    public const string First = "Boot";

    public static void Register()
    {
        SceneManager.Register(First, () =>
        {
            // Launcher sits on NetworkSystem's object, which NetworkSystem keeps across scenes.
            GameObject main = Root("NetworkSystem", typeof(Launcher), typeof(NetworkSystem));
            Child(main, "MessageBox", typeof(MessageBox));
            Child(main, "MessageTipControl", typeof(MessageTipControl));
            Root("NeonLamp", typeof(NeonLamp));
        });
        SceneManager.Register("Loading", () =>
        {
            Root("Loading", typeof(Loading)).GetComponent<Loading>().BattleScene = Prefab("BattleScene");
        });
        SceneManager.Register("Title", () => Root("Title", typeof(Title)));
        SceneManager.Register("CreatePlayer", () => Root("CreatePlayer", typeof(CreatePlayer)));
        SceneManager.Register("GameMain", () =>
        {
            GameObject main = Root("GameMain", typeof(GameMain), typeof(GameSetting), typeof(BroadcastSys), typeof(KTPlayManager));
            Child(main, "UIEmail", typeof(UIEmail));
            Child(main, "rongyu", typeof(rongyu));
            Child(main, "UIGM", typeof(UIGM));
            Child(main, "playerProperty", typeof(playerProperty));
            // the log viewer is open to a development build's touch; its text sits in its panel, which starts closed
            DebugTool debug = Child(main, "DebugTool", typeof(DebugTool)).GetComponent<DebugTool>();
            debug.是否开放Debug界面 = true;
            debug.debugText.transform.SetParent(debug.DebugFace.transform, false);
            debug.DebugFace.SetActive(false);
            GameMain game = main.GetComponent<GameMain>();
            game.prefabDeckSelect = Prefab("prefabDeckSelect");
            game.guidePrefab = Prefab("guidePrefab");
            LobbyParts.Fill(main);
        });
        // GameMain's seven additive scenes.
        SceneManager.Register("Tournament", () =>
        {
            GameObject main = Root("SceneTournament", typeof(SceneTournament));
            Child(main, "weekTour", typeof(weekTour));
            Child(main, "PveTournament", typeof(PveTournament));
            Child(main, "BoxTour", typeof(BoxTour));
            TournamentParts.Fill(main);
        });
        SceneManager.Register("PVE", () =>
        {
            GameObject main = Root("ScenePVE");
            GameObject canvas = Child(main, "Canvas");
            GameObject warMap = Child(canvas, "goWarMap", typeof(WarMap));
            // the campaign map's panels and windows start closed
            foreach (string panel in new[] { "goDesc", "goBattleDesc", "goBattleBonus", "goBattleMessageBox", "mpTipObj" })
                warMap.transform.Find(panel).gameObject.SetActive(false);
            Child(canvas, "goWorldMap", typeof(WorldMap), typeof(MoveWorldMap));
            main.AddComponent<ScenePVE>();
        });
        SceneManager.Register("Shop", () =>
        {
            GameObject main = Root("ShopControl", typeof(ShopControl));
            CardsShop cards = Child(main, "CardsShop", typeof(CardsShop)).GetComponent<CardsShop>();
            // The black market's entry sits on the shop's canvas: showing the canvas again rechecks its lock.
            GameObject canvas = main.GetComponent<ShopControl>().ShopCanvas.gameObject;
            CardsOtherShop market = Child(canvas, "CardsOtherShop", typeof(CardsOtherShop)).GetComponent<CardsOtherShop>();
            Child(main, "CardDetailShow", typeof(CardDetailShow));
            // The purchase under way is set by a click, not in the scene.
            PayShop pay = Child(main, "PayShop", typeof(PayShop)).GetComponent<PayShop>();
            UnityEngine.Object.Destroy(pay.当前购买商品.gameObject);
            pay.当前购买商品 = null;
            // The tabs (packs, dust shop, diamond store, black market), PackShop on the first, and their areas on
            // the canvas, the shops' slots in theirs: a slot shown again rechecks its card.
            ShopControl shop = main.GetComponent<ShopControl>();
            shop.BtnLength = new[] { "PackTab", "DustShopTab", "PayShopTab", "BlackMarketTab" }
                .Select((name, i) => Child(main, name, i == 0 ? new[] { typeof(Button), typeof(PackShop) } : new[] { typeof(Button) }).GetComponent<Button>()).ToArray();
            shop.AreaLength = new[] { "PackArea", "DustShopArea", "PayShopArea", "BlackMarketArea" }.Select(name => Child(canvas, name)).ToArray();
            cards.Layout = shop.AreaLength[1].transform;
            market.Layout = shop.AreaLength[3].transform;
            shop.CardPaskCtPrefab = Prefab("CardPaskCtPrefab");
        });
        SceneManager.Register("Achievement", () => Root("AchievementControl", typeof(AchievementControl)));
        SceneManager.Register("RankList", () => Root("RankListControl", typeof(RankListControl)));
        SceneManager.Register("Task", WelfareScenes.TaskScene);
        SceneManager.Register("Replay", () => Root("ReplayControl", typeof(ReplayControl)));

        // Prefabs whose scripts nothing else adds.
        Resources.Prefabs["BattleScene"] = BattleScene;
        Resources.Prefabs["Card_inHand"] = HandCard;
        Resources.Prefabs["EnCard_inHand"] = HandCard;
        Resources.Prefabs["prefabDeckSelect"] = p => p.AddComponent<DeckSelect>();
        Resources.Prefabs["guidePrefab"] = p => p.AddComponent<Guide>();
        Resources.Prefabs["Prefabs/UI/UIPVPForm"] = p => p.AddComponent<PvpControl>();
        Resources.Prefabs["Prefabs/UI/UINewPlayerBuffForm"] = p => p.AddComponent<UINewPlayerBuffForm>();
        Resources.Prefabs["Prefabs/LoginNoticeUI"] = p => p.AddComponent<LoginNoticeUI>();
        CardPrefabs.Register();
        // The pack opening: five cards, each turned over by a click.
        Resources.Prefabs["CardPaskCtPrefab"] = p =>
        {
            CardPaskCt pack = p.AddComponent<CardPaskCt>();
            pack.Cards = Enumerable.Range(0, 5).Select(i => p.transform.Find("Card" + i).gameObject.AddComponent<NewCardCt>()).ToArray();
            // Shown once the last card has turned.
            pack.OK.gameObject.SetActive(false);
            pack.ShareObj.SetActive(false);
        };
        Resources.Prefabs["Prefabs/UI/UICardRecommendForm"] = p =>
            p.AddComponent<UICardRecommendForm>().CardCommonArray = Enumerable.Range(0, 3).Select(i => p.transform.Find("Card" + i).gameObject.AddComponent<CardCommon>()).ToArray();
        EditorScene.Register();
        WelfareScenes.Register();
    }

    /// <summary>
    /// Loading's battle prefab: the two arms with their nine cells (Cell i at row i / 3, column i % 3
    /// counted from the player's back row), the arrays BattleUI_Sys indexes, the swap panel's four
    /// card slots (not picked) and the hand-card prefabs; its overlays start hidden.
    /// </summary>
    static void BattleScene(GameObject p)
    {
        BattleUI_Sys sys = p.AddComponent<BattleUI_Sys>();
        sys.P2Arm = Part<HAND_UI>(p, "P2Arm");
        foreach (HAND_UI arm in new[] { sys.P1Arm, sys.P2Arm })
        {
            for (int i = 0; i < 9; i++)
                arm.CELLS[i] = Part<BattleCell>(arm.gameObject, "Cell" + i);
            arm.各横列特效位置 = new[] { Part<Transform>(arm.gameObject, "Row0"), Part<Transform>(arm.gameObject, "Row1"), Part<Transform>(arm.gameObject, "Row2") };
        }
        sys.P1Arm.LeftHand = true;
        sys.ArmAnimator = new[] { sys.P1Arm.GetComponent<Animator>(), sys.P2Arm.GetComponent<Animator>() };
        sys.replayHandZone = new[] { Part<Transform>(p, "replayHandZone0"), Part<Transform>(p, "replayHandZone1") };
        sys.repmana = new[] { Part<Text>(p, "RepMana/0"), Part<Text>(p, "RepMana/1") };
        sys.录像已准备提示 = new[] { Part<Transform>(p, "Ready0").gameObject, Part<Transform>(p, "Ready1").gameObject };
        sys.教学攻击玩家说明 = new GameObject[5];
        for (int i = 0; i < 5; i++)
            (sys.教学攻击玩家说明[i] = Part<Transform>(p, "教学攻击玩家说明" + i).gameObject).SetActive(false);
        for (int i = 0; i < 4; i++)
            Part<Image>(sys.m_ChangeCardPanel, "cardPanel/card" + i + "/selectImage").color = new Color(1, 1, 1, 0);
        // the burn zone's pointer events, wired to the battle screen in the inspector
        EventTrigger burn = sys.BurnZone.AddComponent<EventTrigger>();
        foreach (var (id, call) in new (EventTriggerType, Action<BattleUI_Sys>)[] { (EventTriggerType.PointerEnter, s => s.Enter燃烧卡牌区域()),
            (EventTriggerType.PointerExit, s => s.Exit燃烧卡牌区域()), (EventTriggerType.Drop, s => s.Dorp燃烧卡牌区域()) })
        {
            var entry = new EventTrigger.Entry { eventID = id };
            entry.callback.AddListener(_ => call(UnityEngine.Object.FindObjectOfType<BattleUI_Sys>()));
            burn.triggers.Add(entry);
        }
        // the sound toggle and slider, wired to the battle screen's audioSwich in the inspector
        sys.audioTogle.gameObject.AddComponent<BattleAudioControl>();
        sys.audioSlider.gameObject.AddComponent<BattleAudioControl>();
        // the end-of-turn question's answers, wired in the inspector: each closes it, yes ends the turn
        foreach (var (answer, endTurn) in new[] { ("确定按钮", true), ("取消按钮", false) })
        {
            var entry = new EventTrigger.Entry { eventID = EventTriggerType.PointerClick };
            entry.callback.AddListener(_ =>
            {
                BattleUI_Sys live = UnityEngine.Object.FindObjectOfType<BattleUI_Sys>();
                live.确认回合结束窗口.SetActive(false);
                if (endTurn)
                    live.EndTrun();
            });
            Child(sys.确认回合结束窗口, answer, typeof(Button), typeof(EventTrigger)).GetComponent<EventTrigger>().triggers.Add(entry);
        }
        sys.Card_inHand = Prefab("Card_inHand");
        sys.EnCard_inHand = Prefab("EnCard_inHand");
        foreach (GameObject overlay in new[] { sys.获胜画面, sys.失败画面, sys.SettlementWait, sys.WaitMask, sys.确认回合结束窗口, sys.教学点击MASK,
            sys.m_ChangeCardPanel, sys.m_enemyChangeCarding.gameObject, sys.RepZone, sys.TutoGo, sys.设置界面, sys.燃烧卡牌提示, sys.烧卡限制提示, sys.lvObj })
            overlay.SetActive(false);
    }

    /// <summary>A hand card: its drag and click handlers (the EventTrigger) sit on the card itself.</summary>
    static void HandCard(GameObject p)
    {
        p.AddComponent<BattleUI_HandCard>().et = p.AddComponent<EventTrigger>();
    }

    /// <summary>A component at a path under a prefab, made when missing.</summary>
    static T Part<T>(GameObject prefab, string path) where T : Component => prefab.transform.Find(path).gameObject.GetComponent<T>();

    static GameObject Root(string name, params Type[] scripts) => new GameObject(name, scripts);

    static GameObject Child(GameObject parent, string name, params Type[] scripts)
    {
        var go = new GameObject(name, scripts);
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    /// <summary>A prefab that an inspector field holds (not loaded by path).</summary>
    static GameObject Prefab(string name)
    {
        GameObject p = Resources.CreatePrefab(name);
        if (Resources.Prefabs.TryGetValue(name, out Action<GameObject> build)) build(p);
        return p;
    }
}

/// <summary>The battle's sound controls' On Value Changed (), as the inspector sets it: BattleUI_Sys.audioSwich.</summary>
public class BattleAudioControl : MonoBehaviour
{
    void Awake()
    {
        foreach (Toggle toggle in GetComponents<Toggle>())
            toggle.onValueChanged.AddListener(_ => FindObjectOfType<BattleUI_Sys>().audioSwich());
        foreach (Slider slider in GetComponents<Slider>())
            slider.onValueChanged.AddListener(_ => FindObjectOfType<BattleUI_Sys>().audioSwich());
    }
}
