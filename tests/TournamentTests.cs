/*
 * These tests run the events against a GameServer. Some start its clock at a fixed moment
 * (Events.Server with a time) so an event opens or closes within seconds. One side is either the
 * game client, clicked through its UI paths, or a ProtocolClient that sends messages and waits
 * with Reply for a message of a given type. Results are checked in the server's log, in reply
 * values and on screen. Most matches pair the player under test with a second client and end with
 * Events.Surrender, so the winner is known in advance.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using FistNet;
using Xunit;

/// <summary>The events from the program's start against the server: the hub and the vault, star ocean,
/// the weekly tournament and the limited event; their rules over the game's link.</summary>
public class TournamentTests
{
    /// <summary>
    /// These are the path prefixes for the limited event's panel and its deck builder inside the
    /// tournament scene.
    /// </summary>
    const string Box = "SceneTournament/BoxTour/";
    const string Deckbd = Box + "组牌界面/";

    [Fact]
    public void The_hub_shows_the_vault_open_and_a_vault_match_won_counts_the_days_win_and_pays()
    {
        using var server = Events.Server(Events.周六午后);
        using var game = new Game(server, "vaulter").NewPlayer(server, "金库挑战者");
        game.Do("call GameMain.EnterTourments");
        game.Until("SceneTournament/金库活动", "TextDesc \"In progress\"");
        game.Do("call Tournament.OnClick");
        game.Message("losses are limited each day");
        // The countdown must lie between 1:00:00 and 1:29:59, set by the fixed start time
        // Events.周六午后.
        Assert.Matches("textCountdown \"Ends in 01:[0-2][0-9]:[0-5][0-9]\"", game.Do("tree SceneTournament"));
        game.Do("call SceneTournament.StartTournamentOnClick");
        server.WaitFor("^matching vaulter vault: waits");
        // The rival joins only after the server logs that vaulter is waiting, so the two are
        // paired with each other.
        using var rival = new ProtocolClient(server, "vaultrival", "金库对手乙");
        rival.Send(MsgType.C2S_金库匹配对手, 0);
        Assert.Equal(匹配金库结果.成功进入匹配, rival.Reply<匹配金库结果>(MsgType.S2C_匹配金库结果));
        Events.Surrender(rival);
        // gold: 100 of it the day's sign-in's
        server.WaitFor("^vault vaulter: win, today 1 wins 0 losses, gold 150$");
        game.Until(BattleScreen.B, "\n  获胜画面\n", 60);
        BattleScreen.Leave(game);
        Assert.Contains("textWin \"1\"", game.Until("SceneTournament", "AwardNum \"+50\""));
    }

    [Fact]
    public void Nine_vault_wins_in_a_day_give_a_legendary_card_and_the_vault_refuses_a_tenth_a_fourth_loss_and_closed_hours()
    {
        // the vault closes at 14:00
        using var server = Events.Server("2024-01-06T13:59:35");
        using var king = new ProtocolClient(server, "vaultking", "金库之王");
        // Three losers each lose three times to the king: nine wins for the king and three losses
        // for each loser.
        var losers = Enumerable.Range(1, 3).Select(i => new ProtocolClient(server, "vaultloser" + i, "金库败者" + i)).ToList();
        匹配金库结果 Match(ProtocolClient c)
        {
            c.Send(MsgType.C2S_金库匹配对手, 0);
            return c.Reply<匹配金库结果>(MsgType.S2C_匹配金库结果);
        }
        foreach (ProtocolClient loser in losers)
            for (int i = 0; i < 3; i++)
            {
                Assert.Equal(匹配金库结果.成功进入匹配, Match(king));
                Assert.Equal(匹配金库结果.成功进入匹配, Match(loser));
                foreach (ProtocolClient c in new[] { king, loser })
                    Assert.Equal(匹配金库结果.成功, c.Reply<匹配金库结果>(MsgType.S2C_匹配金库结果));
                Events.Surrender(loser, king);
                Assert.True(king.Reply<bool>(MsgType.S2C_金库战斗结果));
            }
        // The ninth win brings the perfect-run card, and the server log must name the same card
        // id.
        int card = king.Reply<int>(MsgType.S2C_金库全胜奖励);
        server.WaitFor("^vault perfect run vaultking: card " + card + "$");
        // A tenth match is refused for the king, and a fourth for a loser who already has three
        // losses.
        Assert.Equal(匹配金库结果.胜利次数到上限, Match(king));
        Assert.Equal(匹配金库结果.失败次数到上限, Match(losers[0]));
        server.WaitFor("^vault vaultloser3: loss, today 0 wins 3 losses");
        king.Send(MsgType.C2S_查询金库开放时间, 0);
        // The open-hours query is repeated once a second until the vault reports itself closed;
        // only then is the closed-hours refusal checked.
        while (king.Reply<消息_PVP开放时间>(MsgType.S2C_金库开放时间).为PVP开启时间)
        {
            System.Threading.Thread.Sleep(1000);
            king.Send(MsgType.C2S_查询金库开放时间, 0);
        }
        Assert.Equal(匹配金库结果.未到开放时间, Match(losers[1]));
        // The losers are not in using statements, so they are disposed here by hand.
        losers.ForEach(l => l.Dispose());
    }

    [Fact]
    public void A_star_ocean_stage_is_fought_with_a_deck_and_its_win_pays_its_dust()
    {
        using var server = new GameServer();
        using var game = new Game(server, "sailor").NewPlayer(server, "星海旅人");
        game.Do("call GameMain.EnterTourments");
        game.Do("call SceneTournament.ShowTournament 远征星海");
        game.Until("SceneTournament/PveTournament", "星海难度名称 \"AZURE  SEA\"");
        game.Do("click SceneTournament/PveTournament/Content/Island0");
        Assert.Contains("battleAwardText \"X20\"", game.Until("SceneTournament/PveTournament", "battleNameText \"Azure Sea 1\""));
        game.Do("call PveTournament.请求进入战斗");
        server.WaitFor("^battle \\d+ 星海: 星海旅人 vs 星海关卡101");
        string end = BattleScreen.PlayToTheEnd(game);
        Assert.Contains("\n  获胜画面\n", end);
        server.WaitFor(@"^star ocean sailor 101: win, dust 20, cleared 1/5, barred \[\]$");
        BattleScreen.Leave(game);
        game.Until("SceneTournament/PveTournament", "AwardNumText \"+20\"");
    }

    [Fact]
    public void Star_ocean_bars_a_losing_decks_races_until_the_days_new_sea()
    {
        // The clock starts 20 s before midnight, so the day's new sea arrives within the 40-second
        // wait below.
        using var server = Events.Server("2024-01-06T23:59:40");
        using var c = new ProtocolClient(server, "rules", "规则检查者");
        c.Send(MsgType.C2S_客户端加载完毕进入大厅, 0);
        请求挑战星海结果枚举 Challenge(int deck)
        {
            c.Send(MsgType.C2S_请求挑战远征星海, deck);
            return c.Reply<请求挑战星海结果枚举>(MsgType.S2C_请求挑战远征星海结果);
        }
        // Deck 1 is refused as 套牌不合法 and deck 0 is accepted.
        Assert.Equal(请求挑战星海结果枚举.套牌不合法, Challenge(1));
        Assert.Equal(请求挑战星海结果枚举.成功, Challenge(0));
        c.Reply<int>(MsgType.S2C_通知进入战场);
        // Surrendering loses the stage on purpose, so the deck's races get barred.
        c.Send(MsgType.C2S_投降, 1);
        消息_远征星海结果 lost = c.Reply<消息_远征星海结果>(MsgType.S2C_远征星海结果);
        // The loss pays nothing and bars races 0 and 1, after which deck 0 is refused as 种族不可用.
        Assert.Equal((false, 0, 0, 1), (lost.是否获胜, lost.奖励数量, lost.失败种族1, lost.失败种族2));
        Assert.Equal(请求挑战星海结果枚举.种族不可用, Challenge(0));
        // The day's refresh brings the normal sea, stages 101 to 105, and with it deck 0 is
        // accepted again.
        远征星海刷新 sea = c.Reply<远征星海刷新>(MsgType.S2C_星海刷新, 40);
        Assert.Equal((星海难度.普通, "101,102,103,104,105"), (sea.本次难度, string.Join(",", sea.关卡表)));
        Assert.Equal(请求挑战星海结果枚举.成功, Challenge(0));
    }

    [Fact]
    public void A_weekly_match_won_adds_a_medal_and_pays()
    {
        using var server = Events.Server(Events.周六午后);
        using var game = new Game(server, "weekly1").NewPlayer(server, "周赛选手甲");
        game.Do("call GameMain.EnterTourments");
        game.Do("call weekTour.Open");
        Assert.Contains("挑战按钮 [button]", game.Until("SceneTournament/weekTour", "描述内容 \"In progress\""));
        game.Do("click SceneTournament/weekTour/挑战按钮");
        // The rival asks for a match only once the server logs that weekly1 is waiting, so the two
        // are paired with each other.
        server.WaitFor("^matching weekly1 weekly: waits");
        using var rival = new ProtocolClient(server, "weekly2", "周赛选手乙");
        rival.Send(MsgType.C2S_周赛匹配对手, 0);
        Assert.Equal(匹配周赛结果.成功进入匹配, rival.Reply<匹配周赛结果>(MsgType.S2C_匹配周赛结果));
        Events.Surrender(rival);
        // The winner gets one medal and no barred races; the +30 the screen shows below is the
        // win's share of the 130 gold.
        server.WaitFor(@"^weekly weekly1: win, medals 1, races out \[\], back -1, gold 130$");
        // The loser ends with no medals and races 0 and 1 barred.
        server.WaitFor(@"^weekly weekly2: loss, medals 0, races out \[0,1\], back -1, gold 0$");
        game.Until(BattleScreen.B, "\n  获胜画面\n", 60);
        BattleScreen.Leave(game);
        game.Until("SceneTournament/weekTour", "胜利增加金币 \"+30\"");
        game.Do("click SceneTournament/weekTour/周赛奖励Canvas/奖励窗口/关闭按钮");
        game.Until("SceneTournament/weekTour/胜利次数", "\"1\"");
    }

    [Fact]
    public void The_weekly_tournament_bars_lost_races_ranks_by_medals_and_rewards_the_places_when_it_closes()
    {
        // the weekly tournament closes at 15:00
        using var server = Events.Server("2024-01-06T14:59:35");
        // first is not in a using statement because it disconnects before the close, so its
        // rewards have to come by mail.
        var first = new ProtocolClient(server, "weekfirst", "周赛第一");
        using var second = new ProtocolClient(server, "weeksecond", "周赛第二");
        using var third = new ProtocolClient(server, "weekthird", "周赛第三");
        second.Send(MsgType.C2S_客户端加载完毕进入大厅, 0);
        Assert.True(second.Reply<ProtoMsg<bool, double>>(MsgType.S2C_周赛开放状态).m1);
        匹配周赛结果 Match(ProtocolClient c)
        {
            c.Send(MsgType.C2S_周赛匹配对手, 0);
            return c.Reply<匹配周赛结果>(MsgType.S2C_匹配周赛结果);
        }
        void Fight(ProtocolClient winner, ProtocolClient loser)
        {
            Assert.Equal(匹配周赛结果.成功进入匹配, Match(winner));
            Assert.Equal(匹配周赛结果.成功进入匹配, Match(loser));
            Events.Surrender(loser, winner);
            Assert.True(winner.Reply<消息_周赛战斗结果>(MsgType.S2C_周赛战斗结果).获胜);
            Assert.Equal(new List<int> { 0, 1 }, loser.Reply<消息_周赛战斗结果>(MsgType.S2C_周赛战斗结果).淘汰种族);
        }
        // third loses its deck's two races, so its next match request is refused as 套牌不合法.
        Fight(first, third);
        Assert.Equal(匹配周赛结果.套牌不合法, Match(third));
        Fight(second, first);
        second.Send(MsgType.C2S_查询周赛新手排行榜, -1);
        // first keeps its medal after losing to second, so both are listed with 1.
        Assert.Equal("周赛第一 1,周赛第二 1", string.Join(",", second.Reply<List<排行榜单位>>(MsgType.S2C_查询周赛新手排行榜结果).Select(r => r.名称 + " " + r.分数)));
        first.Dispose();
        // The closing push, which may take up to 40 s to arrive, reports the tournament shut (m1
        // false).
        Assert.False(second.Reply<ProtoMsg<bool, double>>(MsgType.S2C_周赛开放状态, 40).m1);
        消息_周赛排名奖励 reward = second.Reply<消息_周赛排名奖励>(MsgType.S2C_周赛排名奖励);
        // Second place pays 200 gold and 100 dust, and no card.
        Assert.Equal((2, 200, 100, 0), (reward.名次, reward.金币, reward.粉尘, reward.卡.Count));
        // the heads of the cards held came at the lobby's start
        while (second.Reply<消息_激活头像>(MsgType.S2C_激活头像).头像ID != 5) { }
        // first is offline at the close, so its first-place reward goes out as a mail.
        server.WaitFor(@"^mail to weekfirst #\d+: \[\[1,500\],\[2,200\],\[13,1,\d+\]\]$");
        server.WaitFor("^head weekfirst 5 ");
        // After the close, matching is refused as 未到开放时间 and the ranking comes back empty.
        Assert.Equal(匹配周赛结果.未到开放时间, Match(third));
        second.Send(MsgType.C2S_查询周赛新手排行榜, -1);
        Assert.Empty(second.Reply<List<排行榜单位>>(MsgType.S2C_查询周赛新手排行榜结果));
    }

    [Fact]
    public void The_limited_event_signs_up_drafts_twenty_cards_from_its_boxes_and_plays_them()
    {
        // With GAMESERVER_MATCH_WAIT set, the lone player is matched against 挑战者 without a second
        // client.
        using var server = Events.Server(Events.周六午后, ("GAMESERVER_MATCH_WAIT", "1"));
        using var game = new Game(server, "drafter").NewPlayer(server, "魔盒玩家");
        game.Do("call GameMain.EnterTourments");
        game.Do("call BoxTour.Open");
        game.Until(Box + "BoxTourOpenTime", "In progress");
        game.Do("click " + Box + "报名按钮");
        game.Message("Entering the Magic Box duel", "okBtn");
        // Signing up costs 20 of the 100 energy. The rules test below signs up twice and reaches
        // 60.
        server.WaitFor("^limited sign-up drafter: 成功, energy 80$");
        game.Message("You are in!");
        // Each box the player opens is logged with the number still left, 5 − box. After boxes 1
        // to 4 the new cards are auto-placed and the open button comes back; the fifth box is
        // followed by a message.
        for (int box = 1; box <= 5; box++)
        {
            game.Do("click " + Deckbd + "开启按钮");
            server.WaitFor("^limited box drafter: 开启 .*boxes left " + (5 - box) + "$");
            if (box < 5)
            {
                game.Until(Deckbd + "自动放入按钮", "自动放入按钮 [button]");
                game.Do("click " + Deckbd + "自动放入按钮");
                game.Until(Deckbd + "开启按钮", "开启按钮 [button]");
            }
        }
        game.Message("Put new cards into the deck");
        game.Until(Deckbd + "卡组数量", "\"20/20\"");
        game.Do("click " + Deckbd + "确定换卡按钮");
        game.Message("Save without swapping any card", "okBtn");
        // Five boxes of five cards make 25 cards. 20 go into the deck and 5 are thrown.
        server.WaitFor("^limited deck drafter: 成功 \\(5 thrown\\), deck 20$");
        game.Until(Deckbd + "返回按钮", "返回按钮 [button]");
        game.Do("click " + Deckbd + "返回按钮");
        game.Until(Box + "开始匹配按钮", "开始匹配按钮 [button]");
        game.Do("click " + Box + "开始匹配按钮");
        server.WaitFor("^battle \\d+ 流星拳赛: 魔盒玩家 vs 挑战者");
        BattleScreen.Deploying(game);
        game.Do("call BattleUI_Sys.发起投降");
        server.WaitFor("^limited drafter: loss, 0 wins 1 losses, gold 100$");
        game.Until("SceneTournament/BoxTour", "失败提示内容 \"Losses so far: 1\"");
        BattleScreen.Leave(game);
        game.Until("SceneTournament/BoxTour", "负场 \"2/3\"");
    }

    [Fact]
    public void The_limited_event_checks_its_draft_and_runs_in_its_hours_with_a_chest_at_a_runs_end()
    {
        // the limited event closes at 13:00
        using var server = Events.Server("2024-01-06T12:59:30", ("GAMESERVER_MATCH_WAIT", "0"));
        using var c = new ProtocolClient(server, "rules", "规则检查者");
        c.Send(MsgType.C2S_客户端加载完毕进入大厅, 0);
        Assert.InRange(c.Reply<double>(MsgType.S2C_流星拳赛开启), 1, 30);
        限制赛_魔盒结果 Open() => c.Call<int, 限制赛_魔盒结果>(RPCTYPE.限制赛_开启魔盒, 0);
        匹配限制赛结果 Match()
        {
            c.Send(MsgType.C2S_限制赛匹配对手, 0);
            return c.Reply<匹配限制赛结果>(MsgType.S2C_匹配限制赛结果);
        }
        // Before sign-up there is no box to open and no match to join.
        Assert.Equal(限制赛_开启魔盒结果枚举.没有可开的魔盒, Open().结果);
        Assert.Equal(匹配限制赛结果.未参赛, Match());
        Assert.Equal(限制赛_参赛结果.成功, c.Call<int, 限制赛_参赛结果>(RPCTYPE.限制赛参赛, 0));
        Assert.Equal(限制赛_参赛结果.已在参赛中, c.Call<int, 限制赛_参赛结果>(RPCTYPE.限制赛参赛, 0));
        // Just after sign-up no cards have been drafted, so there is no valid deck and matching is
        // refused.
        Assert.Equal(匹配限制赛结果.套牌不合法, Match());
        List<int> last = null;
        // Each of the five boxes yields five cards. last keeps the fifth box's cards for the saves
        // below.
        for (int box = 0; box < 5; box++)
        {
            限制赛_魔盒结果 opened = Open();
            Assert.Equal((限制赛_开启魔盒结果枚举.开启, 5), (opened.结果, opened.新卡牌.Count));
            last = opened.新卡牌;
        }
        Assert.Equal(限制赛_开启魔盒结果枚举.没有可开的魔盒, Open().结果);
        限制赛_保存套牌结果枚举 Save(List<int> thrown) => c.Call<List<int>, 限制赛_保存套牌结果枚举>(RPCTYPE.限制赛_保存套牌, thrown);
        // Throwing only four of the last box leaves 21 cards. Throwing a card id that was never
        // drafted (9999) is refused as well. Throwing exactly the last five leaves the 20 the save
        // accepts.
        Assert.Equal(限制赛_保存套牌结果枚举.套牌不合法, Save(last.Skip(1).ToList()));
        Assert.Equal(限制赛_保存套牌结果枚举.套牌不合法, Save(last.Skip(1).Append(9999).ToList()));
        Assert.Equal(限制赛_保存套牌结果枚举.成功, Save(last));
        // Three surrenders are three losses, which end the run: a chest of 40 gold is pushed and
        // the player counts as 未参赛 again.
        for (int i = 0; i < 3; i++)
        {
            Assert.Equal(匹配限制赛结果.成功进入匹配, Match());
            c.Reply<int>(MsgType.S2C_通知进入战场);
            c.Send(MsgType.C2S_投降, 1);
            Assert.False(c.Reply<bool>(MsgType.S2C_限制赛战斗结果));
        }
        Vect chest = c.Reply<Vect>(MsgType.S2C_限制赛宝箱);
        Assert.Equal(((int)奖励类型.金币, 40), (chest.X, chest.Y));
        Assert.Equal(匹配限制赛结果.未参赛, Match());
        // Once the event ends, a new sign-up is accepted, but matching is refused until the next
        // opening. The server then logs energy 60 after the two sign-ups.
        c.Reply<int>(MsgType.S2C_流星拳赛结束, 40);
        Assert.Equal(限制赛_参赛结果.成功, c.Call<int, 限制赛_参赛结果>(RPCTYPE.限制赛参赛, 0));
        Assert.Equal(匹配限制赛结果.未到开放时间, Match());
        server.WaitFor("^limited sign-up rules: 成功, energy 60$");
    }
}
