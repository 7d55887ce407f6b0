// The game server's stand-in: the daily tasks and achievements (t_task, t_taskreward) and the
// activity chests (t_active). Each server day brings the day's tasks and a fresh day's activity (and
// week's, at a new week). The jobs that count for a daily task call Tasks.进度 (a won battle:
// Battle's end: Tasks.战斗胜利); the achievements follow the save, checked each second (Tasks.刷新成就). The client
// is told by pushes.
using System;
using System.Collections.Generic;
using System.Linq;
using FistNet;
using ProtoBuf;
using SimpleJSON;

public static class Tasks
{
    // 消息_返回活跃领奖信息.领奖结果: 0 is success; TaskBoxItem keeps a chest claimable on 1 and unclaimed on 2.
    const int 活跃度不足 = 1, 宝箱无效 = 2;
    static readonly Random 随机 = new Random();

    public static void Register(Server server)
    {
        server.Handlers[MsgType.C2S_领取任务奖励] = (s, ms) => 领取(s, Serializer.Deserialize<int>(ms), false);
        server.Handlers[MsgType.C2S_领取成就奖励] = (s, ms) => 领取(s, Serializer.Deserialize<int>(ms), true);
        server.Handlers[MsgType.C2S_查询活跃度信息] = (s, ms) =>
        {
            玩家存档数据 save = WelfareHandlers.存档(s);
            if (save == null)
                return;
            刷新每日(s.Account);
            s.Send(MsgType.S2C_返回活跃度信息, new 消息_返回活跃信息
            {
                天活跃度 = save.天活跃度,
                周活跃度 = save.周活跃度,
                天活跃领奖 = save.天活跃领奖.Keys.ToList(),
                周活跃领奖 = save.周活跃领奖.Keys.ToList(),
            });
        };
        server.Handlers[MsgType.C2S_领取活跃度奖励] = (s, ms) => 领取宝箱(s, Serializer.Deserialize<int>(ms));
        server.EnteredLobby += s =>
        {
            if (WelfareHandlers.存档(s) == null)
                return;
            刷新每日(s.Account);
            刷新成就(s.Account);
        };
        // The achievements follow the save, whichever job changed it.
        server.Every(1, () =>
        {
            foreach (Session s in server.Sessions.Where(x => x.LoggedIn && x.InLobby && x.Account.玩家名称 != null))
                刷新成就(s.Account);
        });
        Days.Changed += () =>
        {
            foreach (Session s in server.Sessions.Where(x => x.LoggedIn && x.InLobby))
                刷新每日(s.Account);
        };
    }

    /// <summary>A daily task's progress grows by amount; the client is told.</summary>
    public static void 进度(Account a, 任务枚举 任务, int amount)
    {
        刷新每日(a);
        TaskSave save;
        if (!a.存档.今日任务.TryGetValue(任务, out save))
            return;
        save.进度 += amount;
        推送(a, 任务, save.进度);
    }

    /// <summary>A won battle counts for the day's race task when the deck (its cards) is of the day's race.</summary>
    public static void 战斗胜利(Account a, IEnumerable<int> cards)
    {
        var deck = new 套牌 { Deck = cards.ToList() };
        DeckTools.重算套牌(deck);
        List<int> race = a.存档.今日任务种族;
        if (race.Count > 0 && (deck.种族1 == race[0] || deck.种族2 == race[0]))
            进度(a, 任务枚举.每日随机种族任务, 1);
    }

    /// <summary>The achievements' progress from the save: the best deck power, the cards held of each race. The client is told of changes.</summary>
    public static void 刷新成就(Account a)
    {
        玩家存档数据 save = a.存档;
        foreach (T_taskBean bean in SrcFactory.t_taskContainer.GetList.Where(t => t.TaskType != 0))
        {
            任务枚举 任务 = (任务枚举)bean.Id;
            int 进度 = 任务 == 任务枚举.卡组战力 ? save.最高战力
                : save.拥有卡牌.Count(c => GameDatas.Cards_Dic.TryGetValue(c, out dCard card) && (int)card.种族 == 任务 - 任务枚举.拥有帝国卡牌);
            TaskSave ts;
            if (!save.成就进度.TryGetValue(任务, out ts))
                save.成就进度[任务] = ts = new TaskSave();
            if (ts.进度 == 进度)
                continue;
            ts.进度 = 进度;
            推送(a, 任务, 进度);
        }
    }

    static void 推送(Account a, 任务枚举 任务, int 进度)
    {
        Console.WriteLine("task " + a.账号 + " " + 任务 + ": " + 进度);
        if (a.Session != null && a.Session.InLobby)
            a.Session.Send(MsgType.S2C更新任务进度, new 消息_任务进度更新 { 任务 = 任务, 进度 = 进度 });
    }

    /// <summary>
    /// At a new server day: every daily row of t_task afresh (the race task with a race of the
    /// player's cards), the day's activity and chests, and the week's at a new week.
    /// </summary>
    public static void 刷新每日(Account a)
    {
        玩家存档数据 save = a.存档;
        int today = Days.Today;
        if (save.上次获得活跃度天数 == today)
            return;
        if (save.上次获得活跃度天数 / 7 != today / 7)
        {
            save.周活跃度 = 0;
            save.周活跃领奖.Clear();
        }
        save.上次获得活跃度天数 = today;
        save.天活跃度 = 0;
        save.天活跃领奖.Clear();
        save.今日任务.Clear();
        foreach (T_taskBean bean in SrcFactory.t_taskContainer.GetList.Where(t => t.TaskType == 0))
            save.今日任务[(任务枚举)bean.Id] = new TaskSave();
        List<int> races = save.拥有卡牌.Where(GameDatas.Cards_Dic.ContainsKey).Select(c => (int)GameDatas.Cards_Dic[c].种族)
            .Where(r => r >= 0).Distinct().ToList();
        save.今日任务种族 = new List<int> { races.Count > 0 ? races[随机.Next(races.Count)] : 0 };
        Console.WriteLine("daily tasks " + a.账号 + ": day " + today + ", race " + (种族枚举)save.今日任务种族[0]);
        if (a.Session == null || !a.Session.InLobby)
            return;
        a.Session.Send(MsgType.S2C_刷新每日任务, new 消息_每日任务刷新 { 今日任务 = save.今日任务.Keys.ToList(), 今日任务种族 = save.今日任务种族 });
        foreach (任务枚举 任务 in save.今日任务.Keys)
            推送(a, 任务, 0);
    }

    /// <summary>A task's (or achievement's) next stage, once its progress reaches the stage's target: the stage's t_taskreward.</summary>
    static void 领取(Session s, int id, bool 成就)
    {
        玩家存档数据 save = WelfareHandlers.存档(s);
        if (save == null)
            return;
        刷新每日(s.Account);
        var reply = new 消息_领取任务结果 { 结果 = 领取任务结果枚举.成功, 任务 = (任务枚举)id };
        T_taskBean bean = SrcFactory.t_taskContainer.GetList.Find(t => t.Id == id && (t.TaskType != 0) == 成就);
        TaskSave ts = null;
        JSONArray times = bean == null ? null : JSON.Parse(bean.TaskTimes).AsArray;
        if (bean == null || !(成就 ? save.成就进度 : save.今日任务).TryGetValue(reply.任务, out ts) || ts.已领取奖品阶段 < times.Count && ts.进度 < times[ts.已领取奖品阶段].AsInt)
            reply.结果 = 领取任务结果枚举.任务未完成;
        else if (ts.已领取奖品阶段 >= times.Count)
            reply.结果 = 领取任务结果枚举.奖励已领取;
        else
        {
            reply.领取阶段 = ts.已领取奖品阶段++;
            int reward = JSON.Parse(bean.TaskReward)[reply.领取阶段].AsInt;
            reply.领取结果列表 = WelfareHandlers.奖励(SrcFactory.t_taskrewardContainer.GetBean(reward).TaskReward);
            WelfareHandlers.发放(s.Account, reply.领取结果列表);
        }
        Console.WriteLine((成就 ? "achievement reward " : "task reward ") + s.Account.账号 + " " + reply.任务 + ": "
            + (reply.结果 != 领取任务结果枚举.成功 ? "refused " + reply.结果 : "stage " + reply.领取阶段 + ", " + WelfareHandlers.文本(reply.领取结果列表) + "; " + WelfareHandlers.余额(save)));
        s.Send(成就 ? MsgType.S2C_领取成就奖励结果 : MsgType.S2C_领取任务结果, reply);
    }

    /// <summary>A t_active chest (ModelID 1 the day's, 2 the week's), once, when the activity reaches its Num.</summary>
    static void 领取宝箱(Session s, int id)
    {
        玩家存档数据 save = WelfareHandlers.存档(s);
        if (save == null)
            return;
        刷新每日(s.Account);
        T_activeBean bean = SrcFactory.t_activeContainer.GetBean(id);
        bool 周 = bean != null && bean.ModelID == 2;
        Dictionary<int, int> 已领 = 周 ? save.周活跃领奖 : save.天活跃领奖;
        var reply = new 消息_返回活跃领奖信息 { ID = id };
        if (bean == null || 已领.ContainsKey(id))
            reply.领奖结果 = 宝箱无效;
        else if ((周 ? save.周活跃度 : save.天活跃度) < bean.Num)
            reply.领奖结果 = 活跃度不足;
        else
        {
            已领[id] = 0;
            reply.领取结果列表 = WelfareHandlers.奖励(bean.Reward);
            WelfareHandlers.发放(s.Account, reply.领取结果列表);
        }
        Console.WriteLine("chest " + s.Account.账号 + " " + id + ": " + (reply.领奖结果 != 0 ? "refused " + reply.领奖结果 : WelfareHandlers.文本(reply.领取结果列表) + "; " + WelfareHandlers.余额(save)));
        s.Send(MsgType.S2C_返回活跃领奖结果, reply);
    }
}
