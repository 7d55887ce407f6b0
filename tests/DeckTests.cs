/*
 * Exercises decks in two ways. The first two facts drive the real client against a GameServer, and
 * the third sends raw messages through a ProtocolClient to check the server's rules directly. In
 * the client facts, each step is given as a Do command (call, click, drag, type). The step is then
 * confirmed by a server log line through WaitFor and by screen text through Until before the next
 * step reads the screen, so the order of these waits matters. WaitFor patterns are anchored with ^
 * and $, so each log line must match whole.
 */
using System.IO;
using System.Linq;
using FistNet;
using Xunit;

/// <summary>The decks, from the program's start against the server: build, save, copy, rename and
/// delete a deck (D1), choose the deck for a fight (D2); then the deck rules the server keeps.</summary>
public class DeckTests
{
    /// <summary>
    /// Path of the collection and deck screen under the main canvas, shared by the first two facts.
    /// </summary>
    const string Form = "GameMain/GameMainCanvasObj/UICardManagerForm(Clone)";

    [Fact]
    public void A_deck_is_built_saved_copied_renamed_and_deleted_in_the_stored_decks()
    {
        using var server = new GameServer();
        using var game = new Game(server, "builder").NewPlayer(server, "牌组建造者");
        game.Do("call GameMain.EnterDeckManager");
        game.Do("call CardControl.AddNewDeckOnClick");
        // The server logs the new deck as #1 before its entry is looked for in DeckGroupTrans.
        server.WaitFor("^deck new builder #1$");
        game.Until(Form + "/DeckGroupTrans", "Unnamed deck");
        game.Do("click " + Form + "/DeckGroupTrans/Deck(Clone)[1]/DeckInfoBtn");
        // The race bar (all, Imperial Citizens, Stone Wilds) and the cost filter leave one card.
        game.Do("click " + Form + "/RaceFilterTrans/RaceGroove(Clone)[2]/RaceItem");
        game.Do("click " + Form + "/ManaList/1");
        Assert.Contains("Wilds Scout", game.Do("tree " + Form + "/Cards/0"));
        Assert.StartsWith("! ", game.Do("tree " + Form + "/Cards/1"));
        // The same card is dragged in twice to reach x2, then the deck entry is dragged back to
        // the collection to drop it to x1.
        game.Do("drag " + Form + "/Cards/0 " + Form + "/CardInGroupTrans");
        game.Do("drag " + Form + "/Cards/0 " + Form + "/CardInGroupTrans");
        Assert.Contains("CardNumText \"x2\"", game.Do("tree " + Form + "/CardInGroupTrans"));
        game.Do("drag " + Form + "/CardInGroupTrans/CardDetail(Clone) " + Form + "/Cards/0");
        Assert.Contains("CardNumText \"x1\"", game.Do("tree " + Form + "/CardInGroupTrans"));
        game.Do("call CardControl.DeckConfirmOnClick");
        // Saving fewer than 30 cards raises a warning that must be confirmed with okBtn; only then
        // does the save log list the single card 1101.
        game.Message("fewer than 30 cards", "okBtn");
        server.WaitFor("^deck saved builder #1: 1101$");
        game.Until(Form + "/DeckGroupTrans/Deck(Clone)[1]", "Race2NumText \"1\"");

        game.Do("click " + Form + "/DeckGroupTrans/Deck(Clone)[1]/DeckInfoBtn");
        // Copying warns the same way, and the copy lands as #2 with the default name.
        game.Do("click " + Form + "/CurrentDeckInfo/CopyBtn");
        game.Message("fewer than 30 cards", "okBtn");
        server.WaitFor("^deck copied builder #1 to #2$");
        game.Until(Form + "/DeckGroupTrans/Deck(Clone)[2]", "Unnamed deck");
        game.Do("click " + Form + "/DeckGroupTrans/Deck(Clone)[2]/DeckInfoBtn");
        game.Do("click " + Form + "/CurrentDeckInfo/NameBtn");
        game.Do("type " + Form + "/CurrentDeckInfo/ChangeNameInput 快攻");
        server.WaitFor("^deck renamed builder #2: 快攻$");
        Assert.Contains("快攻", game.Until(Form + "/DeckGroupTrans/Deck(Clone)[2]", "快攻"));
        game.Do("click " + Form + "/CurrentDeckInfo/DeleteDeckBtn");
        game.Message("Delete the deck", "okBtn");
        server.WaitFor("^deck deleted builder #2$");
        // UntilGone waits for the deleted deck's list entry to disappear.
        game.UntilGone(Form + "/DeckGroupTrans/Deck(Clone)[2]");
    }

    [Fact]
    public void The_chosen_deck_is_kept_for_the_account_and_used_by_the_next_challenge()
    {
        using var server = new GameServer();
        using var game = new Game(server, "chooser").NewPlayer(server, "选择卡组者");
        game.Do("call GameMain.EnterDeckManager");
        game.Do("call CardControl.AddNewDeckOnClick");
        server.WaitFor("^deck new chooser #1$");
        game.Until(Form + "/DeckGroupTrans", "Unnamed deck");
        game.Do("call CardControl.QuitCardManager");
        game.Do("call GameMain.EnterPVE");
        // a full energy bar stays at its cap
        game.Do("wait 2");
        Assert.Contains("\"100/100\"", game.Do("tree ScenePVE/Canvas/goWarMap/textPlayerMP"));
        game.Do("call ScenePVE/Canvas/goWarMap/goMap/PrefabWarMapItem(Clone)/PrefabBattle(Clone)[0] BattleItem.OnClick");
        game.Do("call WarMap.ShowDeckList");
        const string Decks = "ScenePVE/Canvas/goWarMap/DeckContentTran/prefabDeckSelect(Clone)/groupDeckTran/prefabBattleDeck(Clone)";
        game.Do("click " + Decks + "[1]/buttonDeck");
        // The chosen deck index is stored in the game folder's PlayerPrefs.json under a key that
        // starts with the account name, so it is kept per account.
        string prefs = Path.Combine(game.Folder, "PersistentData", "PlayerPrefs.json");
        Assert.Contains("\"chooserDeckIndex\":\"i:1\"", File.ReadAllText(prefs));
        // The new deck is empty: the challenge that would use it is refused.
        game.Do("call WarMap.ChallengeBattle");
        // Deck #1 was just created and holds no cards, so the challenge is refused with this
        // message; choosing deck [0] afterwards stores 0.
        game.Message("A deck of fewer than 30 cards cannot fight");
        game.Do("click " + Decks + "[0]/buttonDeck");
        Assert.Contains("\"chooserDeckIndex\":\"i:0\"", File.ReadAllText(prefs));
    }

    [Fact]
    public void A_saved_deck_holds_owned_cards_of_two_races_at_most_and_the_last_deck_stays()
    {
        using var server = new GameServer();
        // The starter collection: 1001-1007 x3 and 1008 (Imperial Citizens), 1101 and 1102 x3 and
        // 1103 x2 (Stone Wilds).
        using var client = new ProtocolClient(server, "rules", "规则检查者");
        // Sends a save for deck index 0 with the given card IDs and returns the server's 结果信息.
        结果信息 Save(params int[] cards)
        {
            client.Send(MsgType.C2S_保存当前套牌, new 消息_保存当前套牌(0) { Deck = new 套牌 { Deck = cards.ToList() } });
            return client.Reply<结果信息>(MsgType.S2C_保存当前套牌结果);
        }
        // Three 1103 fail because the starter collection owns only two.
        Assert.Equal(结果信息.失败, Save(1103, 1103, 1103));
        server.WaitFor("^deck refused rules #0: card 1103 x3 not owned$");
        // 1201 adds a third race to 1001 and 1101, as the matched log line confirms.
        Assert.Equal(结果信息.失败, Save(1001, 1101, 1201));
        server.WaitFor("^deck refused rules #0: more than 2 races$");
        // 3 + 3 + 25 = 31 cards. The refusal is for the count, even though 25 copies of 1101 would
        // also exceed the three owned.
        Assert.Equal(结果信息.失败, Save(Enumerable.Repeat(1001, 3).Concat(Enumerable.Repeat(1002, 3)).Concat(Enumerable.Range(1, 25).Select(i => 1101)).ToArray()));
        server.WaitFor("^deck refused rules #0: more than 30 cards$");
        // Two 1103 and one 1008 are all owned and span two races, so the save succeeds.
        Assert.Equal(结果信息.成功, Save(1103, 1103, 1008));

        client.Send(MsgType.C2S_修改套牌名, new 消息_修改套牌名("GM的卡组", 0));
        // The reply reuses the rename message, and 套牌索引值 carries the result: -2 for this name on
        // deck 0.
        Assert.Equal(-2, client.Reply<消息_修改套牌名>(MsgType.S2C_修改套牌名结果).套牌索引值);
        client.Send(MsgType.C2S_修改套牌名, new 消息_修改套牌名("第二套", 1));
        // Only deck 0 exists, so renaming deck 1 gives -1, and copying deck 1 fails.
        Assert.Equal(-1, client.Reply<消息_修改套牌名>(MsgType.S2C_修改套牌名结果).套牌索引值);
        client.Send(MsgType.C2S_复制套牌, 1);
        Assert.Equal(结果信息.失败, client.Reply<消息_保存套牌相关信息结果>(MsgType.S2C_复制套牌结果).结果);
        client.Send(MsgType.C2S_删除当前套牌, 0);
        // Deck 0 is the only deck, so its deletion is refused with -1.
        Assert.Equal(-1, client.Reply<int>(MsgType.S2C_删除当前套牌结果));
    }
}
