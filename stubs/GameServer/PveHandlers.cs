// The game server's stand-in: the PvE campaign. Challenging a stage (energy, deck and unlock rules,
// then a battle against the server's player with the stage's enemy cards), the result with the
// stage's rewards in the save, experience, energy regained over time and the energy balloon.
using System;
using System.Collections.Generic;
using System.Linq;
using FistNet;
using ProtoBuf;
using SimpleJSON;

public static class PveHandlers
{
    public const int 胜利经验 = 20, 失败经验 = 10;
    /// <summary>The balloon period each account last got a balloon in.</summary>
    static readonly Dictionary<Account, long> 气球时段 = new Dictionary<Account, long>();

    public static void Register(Server server)
    {
        server.Handlers[MsgType.C2S_请求挑战关卡] = (s, ms) => 挑战(server, s, Serializer.Deserialize<消息_请求挑战关卡>(ms));
        server.Handlers[MsgType.C2S_领取活力气球] = (s, ms) => 领取气球(s);
        server.Handlers[MsgType.C2S_去掉战役红点] = (s, ms) =>
        {
            玩家战役记录 r = s.LoggedIn ? s.Account.存档.战役记录列表.Find(x => !x.已进入) : null;
            if (r != null)
                r.已进入 = true;
        };
        server.EnteredLobby += s =>
        {
            if (新气球(s.Account))
                s.Send(MsgType.S2C_活力气球刷新, 1);
        };
        // A new balloon for the players in the lobby at each period's start (UTC, from midnight).
        double hours = GameDatas.clientGameData.活力气球刷间隔小时;
        if (hours > 0)
            server.After((时段() + 1) * hours * 3600 - (DateTime.UtcNow - DateTime.MinValue).TotalSeconds, () =>
            {
                Action push = () =>
                {
                    foreach (Session s in server.Sessions.Where(x => x.LoggedIn && x.InLobby))
                        if (新气球(s.Account))
                            s.Send(MsgType.S2C_活力气球刷新, 1);
                };
                push();
                server.Every(hours * 3600, push);
            });
    }

    static long 时段()
    {
        return (long)((DateTime.UtcNow - DateTime.MinValue).TotalHours / GameDatas.clientGameData.活力气球刷间隔小时);
    }

    /// <summary>One balloon a period: true when the account gets a new one.</summary>
    static bool 新气球(Account a)
    {
        long period, now = 时段();
        if (气球时段.TryGetValue(a, out period) && period >= now)
            return false;
        气球时段[a] = now;
        a.存档.活力气球数 = 1;
        return true;
    }

    /// <summary>The energy due since it last came back (Buffs keeps it up to date by the second).</summary>
    static void 恢复活力(Account a)
    {
        Buffs.恢复活力(a);
    }

    /// <summary>The sum of a buff effect (t_toolsbuf BuffEffect [[effect, value]...]) over the player's buffs, as Player computes it.</summary>
    static int 加成(玩家存档数据 save, int effect)
    {
        int n = 0;
        foreach (Buff b in save.BUFFS.Values)
        {
            T_toolsbufBean bean = SrcFactory.t_toolsbufContainer.GetBean(b.ID);
            JSONArray effects = bean == null ? null : JSON.Parse(bean.BuffEffect).AsArray;
            for (int i = 0; effects != null && i < effects.Count; i++)
                if (effects[i][0].AsInt == effect)
                    n += effects[i][1].AsInt * b.数量;
        }
        return n;
    }

    static void 领取气球(Session s)
    {
        if (!s.LoggedIn)
            return;
        玩家存档数据 save = s.Account.存档;
        新气球(s.Account);
        结果 res = save.活力气球数 > 0 ? 结果.成功 : 结果.失败;
        if (res == 结果.成功)
        {
            save.活力气球数--;
            恢复活力(s.Account);
            save.活力 += GameDatas.clientGameData.活力气球回复量 + (save.BUFFS.ContainsKey(1) ? 加成(save, 1) : 0);
            Console.WriteLine("balloon " + s.Account.账号 + ": 活力 " + save.活力);
        }
        s.Send(MsgType.S2C_领取活力气球结果, res);
    }

    /// <summary>
    /// A stage opens with the island wins its data asks for; a deck needs the full count and the
    /// campaign's race cards; energy is spent until the stage has been won three times.
    /// </summary>
    static void 挑战(Server server, Session s, 消息_请求挑战关卡 msg)
    {
        if (!s.LoggedIn || s.Account.玩家名称 == null)
            return;
        玩家存档数据 save = s.Account.存档;
        战役 war = PveDB.获取战役(msg.战役编号);
        关卡 stage = war?.获取关卡(msg.关卡编号);
        玩家关卡记录 record = save.获取战役记录(msg.战役编号)?.取得关卡记录(msg.关卡编号);
        套牌 deck = msg.套牌编号 >= 0 && msg.套牌编号 < save.套牌列表.Count ? save.套牌列表[msg.套牌编号] : null;
        int cost = stage == null || record != null && record.胜利次数 >= 3 ? 0 : stage.挑战所需活力值;
        恢复活力(s.Account);
        请求挑战关卡结果枚举 res = 请求挑战关卡结果枚举.成功;
        if (stage == null || BattleHandlers.所在(s) != null || record == null && stage.挑战需完成的关卡数 > 0
            && (save.获取战役记录(stage.挑战需完成的战役编号)?.小岛获胜次数 ?? 0) < stage.挑战需完成的关卡数)
            res = 请求挑战关卡结果枚举.关卡未开放;
        else if (deck == null || deck.Deck.Count < GameDatas.clientGameData.卡组张数限制
            || deck.Deck.Count(id => (int)(DBtools.GetCardMod(id)?.种族 ?? 种族枚举.none) == war.主要种族限制) < war.主要种族最少卡牌数量)
            res = 请求挑战关卡结果枚举.套牌不合法;
        else if (save.活力 < cost)
            res = 请求挑战关卡结果枚举.活力不足;
        Console.WriteLine("challenge " + s.Account.账号 + " " + msg.战役编号 + "-" + msg.关卡编号 + ": " + res);
        s.Send(MsgType.S2C_请求挑战关卡结果, res);
        if (res != 请求挑战关卡结果枚举.成功)
            return;
        save.活力 -= cost;
        s.Send(MsgType.S2C_更新活力值, save.活力);
        var me = new Battle.Side { Session = s, Account = s.Account, 名称 = s.Account.玩家名称, 头像 = save.头像, 国家 = save.国家, Deck = deck.Deck.ToArray() };
        var enemy = new Battle.Side { 名称 = stage.名称, Deck = 敌方套牌(stage) };
        var battle = new Battle(server, 战斗前页面类型.PVE, me, enemy, save.总挑战次数 >= 3);
        battle.Ended += b => 结算(b, war, stage);
        BattleHandlers.开始(battle);
    }

    /// <summary>The stage's enemy cards (关卡显示敌方卡牌编号), in turn, to a full deck.</summary>
    static int[] 敌方套牌(关卡 stage)
    {
        List<int> cards = stage.关卡显示敌方卡牌编号.Where(id => DBtools.GetCardMod(id) != null).ToList();
        return Enumerable.Range(0, GameDatas.clientGameData.卡组张数限制).Select(i => cards[i % cards.Count]).ToArray();
    }

    /// <summary>
    /// The stage record, the rewards of the first, second and third win (money with the player's gold
    /// buff, cards as Player.获得卡牌 gives them), then the result messages and the experience.
    /// </summary>
    static void 结算(Battle b, 战役 war, 关卡 stage)
    {
        Battle.Side me = b.Sides[0];
        玩家存档数据 save = me.Account.存档;
        bool win = b.State.获胜方 == 0;
        玩家战役记录 wr = save.获取战役记录(war.编号);
        if (wr == null)
            save.战役记录列表.Add(wr = new 玩家战役记录 { 战役编号 = war.编号, 已进入 = true });
        玩家关卡记录 record = wr.取得关卡记录(stage.编号);
        if (record == null)
            wr.增加关卡记录(record = new 玩家关卡记录 { 编号 = stage.编号, 是小岛 = stage.关卡类型 == (int)关卡类型.小岛 });
        record.挑战次数++;
        save.总挑战次数++;
        var reward = new 消息_胜利奖励 { 是否获胜 = win, 战斗类型 = 2 };
        if (win && ++record.胜利次数 <= 3)
        {
            save.总获胜次数++;
            reward.金钱奖励 = new[] { stage.首胜奖励金钱数, stage.两胜奖励金钱数, stage.三胜奖励金钱数 }[record.胜利次数 - 1];
            reward.卡牌奖励 = new[] { stage.首胜奖励卡牌编号, stage.两胜奖励卡牌编号, stage.三胜奖励卡牌编号 }[record.胜利次数 - 1];
            save.总金币收益 += reward.金钱奖励;
            save.金钱 += reward.金钱奖励 + 加成(save, 3) * reward.金钱奖励 / 100;
            foreach (int id in reward.卡牌奖励)
                获得卡牌(save, id);
        }
        解锁战役(save);
        int exp = win ? 胜利经验 : 失败经验;
        增加经验(save, exp);
        Console.WriteLine("pve " + me.Account.账号 + " " + war.编号 + "-" + stage.编号 + ": " + (win ? "win" : "loss")
            + " money " + reward.金钱奖励 + " cards [" + string.Join(",", reward.卡牌奖励) + "] 金钱 " + save.金钱 + " 总挑战次数 " + save.总挑战次数);
        // the client gives and shows the stage's rewards from this result (ScenePVE); a S2C_胜利奖励 would give its cards again
        me.Session.Send(MsgType.S2C_PVE关卡战斗结果, new PVE关卡结果 { 是否获胜 = win, 战役ID = war.编号, 关卡ID = stage.编号 });
        me.Session.Send(MsgType.S2C_增加经验, exp);
    }

    /// <summary>A campaign opens (EntryWar shows it once the player has its record) when the player owns the cards of its main race it asks for.</summary>
    public static void 解锁战役(玩家存档数据 save)
    {
        foreach (战役 war in PveDB.所有战役 ?? new List<战役>())
            if (save.获取战役记录(war.编号) == null
                && save.拥有卡牌.Count(id => (int)(DBtools.GetCardMod(id)?.种族 ?? 种族枚举.none) == war.主要种族限制) >= war.主要种族最少卡牌数量)
                save.战役记录列表.Add(new 玩家战役记录 { 战役编号 = war.编号 });
    }

    /// <summary>A card beyond the copies a player may hold turns into dust.</summary>
    static void 获得卡牌(玩家存档数据 save, int id)
    {
        dCard card = DBtools.GetCardMod(id);
        int count = save.拥有卡牌.Count(x => x == id);
        if (card == null)
            return;
        if (count >= (card.稀有度 == 卡牌稀有度.传说 ? 1 : 3))
        {
            save.粉尘 += GameDatas.clientGameData.粉尘转换价格[(int)card.稀有度];
            return;
        }
        if (count == 0)
            save.新卡列表.Add(id);
        save.拥有卡牌.Add(id);
    }

    /// <summary>The levels of t_exp, as the battle screen counts them (BattleUI_Sys.ShowExp).</summary>
    public static void 增加经验(玩家存档数据 save, int exp)
    {
        List<T_expBean> levels = SrcFactory.t_expContainer.GetList;
        save.经验 += exp;
        T_expBean row = levels.Find(x => x.Lv == save.等级);
        if (save.等级 >= levels[levels.Count - 1].Lv)
        {
            save.等级 = levels[levels.Count - 1].Lv;
            save.经验 = levels[levels.Count - 1].Exp;
        }
        else if (row != null && save.经验 >= row.Exp)
        {
            save.等级++;
            save.经验 -= row.Exp;
        }
    }
}
