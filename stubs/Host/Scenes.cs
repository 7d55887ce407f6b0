// Part of the host program that plays the Unity player: the scene table and the prefab table. The
// game's scenes and prefabs are not written; each scene is built here as its root objects with the
// scripts on them, plus the few inspector values and prefab fields the scripts can't run without.
// Everything else is filled by the Unity stand-in's lookups and placeholders.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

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
            Child(main, "DebugTool", typeof(DebugTool));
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
        });
        SceneManager.Register("PVE", () =>
        {
            GameObject main = Root("ScenePVE");
            GameObject canvas = Child(main, "Canvas");
            Child(canvas, "goWarMap", typeof(WarMap));
            Child(canvas, "goWorldMap", typeof(WorldMap), typeof(MoveWorldMap));
            main.AddComponent<ScenePVE>();
        });
        SceneManager.Register("Shop", () =>
        {
            GameObject main = Root("ShopControl", typeof(ShopControl));
            Child(main, "CardsShop", typeof(CardsShop));
            Child(main, "CardsOtherShop", typeof(CardsOtherShop));
            Child(main, "CardDetailShow", typeof(CardDetailShow));
            Child(main, "PayShop", typeof(PayShop));
            Child(main.GetComponent<ShopControl>().ShopCanvas.gameObject, "PackShop", typeof(PackShop));
        });
        SceneManager.Register("Achievement", () => Root("AchievementControl", typeof(AchievementControl)));
        SceneManager.Register("RankList", () => Root("RankListControl", typeof(RankListControl)));
        SceneManager.Register("Task", () => Root("TaskControl", typeof(TaskControl)));
        SceneManager.Register("Replay", () => Root("ReplayControl", typeof(ReplayControl)));

        // Prefabs whose scripts nothing else adds.
        Resources.Prefabs["BattleScene"] = p => p.AddComponent<BattleUI_Sys>();
        Resources.Prefabs["prefabDeckSelect"] = p => p.AddComponent<DeckSelect>();
        Resources.Prefabs["guidePrefab"] = p => p.AddComponent<Guide>();
        Resources.Prefabs["Prefabs/UI/UIPVPForm"] = p => p.AddComponent<PvpControl>();
        Resources.Prefabs["Prefabs/UI/UIBoonForm"] = p => p.AddComponent<UIBoonForm>();
        Resources.Prefabs["Prefabs/UI/UINewPlayerBuffForm"] = p => p.AddComponent<UINewPlayerBuffForm>();
        Resources.Prefabs["Prefabs/LoginNoticeUI"] = p => p.AddComponent<LoginNoticeUI>();
        CardPrefabs.Register();
        EditorScene.Register();
    }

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
