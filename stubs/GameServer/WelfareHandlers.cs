// The game server's stand-in: the welfare jobs. The seven-day sign-in (t_signin, once a server day, as the lobby loads),
// the month card's gift (gift 1, once a day while the month card's buff runs) and the pack points
// exchange (t_integral); the rewards of the tables as the client's Player.获取奖励 adds them.
using System;
using System.Collections.Generic;
using System.Linq;
using FistNet;
using ProtoBuf;
using SimpleJSON;

public static class WelfareHandlers
{
    // 消息_领取礼包结果.结果, as GameMain.GetGift tells them apart (0 is success).
    const int 礼包未解锁 = -2, 礼包已满 = -4;
    // 消息_领取积分礼包结果.结果: UIIntegrationForm takes 0 as success and ignores the others.
    const int 成功 = 0, 礼包不存在 = 1, 积分不足 = 2, 已领取 = 3, 选择无效 = 4;

    public static void Register(Server server)
    {
        // The panel's tap, which closes it: the day's reward is already in the save.
        server.Handlers[MsgType.C2S_签到结果] = (s, ms) =>
        {
            玩家存档数据 save = 存档(s);
            Console.WriteLine(save != null && save.上次签到日 == Days.Today ? "signin seen " + s.Account.账号 : "signin " + s.Account?.账号 + " refused: no sign-in today");
        };
        server.Handlers[MsgType.C2S_领取积分礼包] = (s, ms) => 领取积分礼包(s, Serializer.Deserialize<消息_领取积分礼包>(ms));
        CardHandlers.礼包[1] = 领取月卡礼包;
        server.EnteredLobby += 签到;
        Days.Changed += () =>
        {
            foreach (Session s in server.Sessions.Where(x => x.LoggedIn && x.InLobby))
                签到(s);
        };
    }

    public static 玩家存档数据 存档(Session s)
    {
        return s.LoggedIn && s.Account.玩家名称 != null ? s.Account.存档 : null;
    }

    /// <summary>A table's reward list ([奖励类型, count] or [奖励类型, count, id] entries) as the client takes it.</summary>
    public static List<领取结果> 奖励(string json)
    {
        JSONArray list = JSON.Parse(json).AsArray;
        var results = new List<领取结果>();
        for (int i = 0; i < list.Count; i++)
            results.Add(奖励(list[i]));
        return results;
    }

    static 领取结果 奖励(JSONNode entry)
    {
        领取类型 type;
        switch ((奖励类型)entry[0].AsInt)
        {
            case 奖励类型.金币: type = 领取类型.金钱; break;
            case 奖励类型.粉尘: type = 领取类型.粉尘; break;
            case 奖励类型.体力: type = 领取类型.体力; break;
            case 奖励类型.钻石: type = 领取类型.钻石; break;
            case 奖励类型.活跃度: type = 领取类型.活跃度; break;
            case 奖励类型.卡牌: type = 领取类型.卡牌; break;
            case 奖励类型.固定卡牌碎片: type = 领取类型.碎片; break;
            default: throw new NotSupportedException("reward type " + (奖励类型)entry[0].AsInt);
        }
        return new 领取结果 { 领取类型 = (int)type, ID = entry.Count > 2 ? entry[2].AsInt : 0, 数量 = entry[1].AsInt };
    }

    /// <summary>
    /// Adds the rewards to the save with the client's own Player.获取奖励 (the buffs' gold and dust
    /// bonus included); activity, which the client asks for instead, counts for the day and the week.
    /// </summary>
    public static void 发放(Account a, List<领取结果> results)
    {
        玩家存档数据 save = Player.玩家数据 = a.存档;
        Player.重新计算玩家BUFF属性();
        Player.获取奖励(results, true);
        foreach (领取结果 r in results.Where(r => r.领取类型 == (int)领取类型.活跃度))
        {
            save.天活跃度 += r.数量;
            save.周活跃度 += r.数量;
        }
        Tasks.刷新成就(a);
    }

    public static string 文本(List<领取结果> results)
    {
        return string.Join(", ", results.Select(r => (领取类型)r.领取类型 + " " + r.ID + " x" + r.数量));
    }

    /// <summary>What the save holds after a reward.</summary>
    public static string 余额(玩家存档数据 save)
    {
        return "gold " + save.金钱 + " diamonds " + save.钻石 + " dust " + save.粉尘 + " cards " + save.拥有卡牌.Count;
    }

    /// <summary>Today's sign-in, the day after the last one (the next round after a round's last day; the last round repeats), or null once done today.</summary>
    static 消息_签到信息 今日签到(玩家存档数据 save)
    {
        if (save.上次签到日 == Days.Today)
            return null;
        int round = Math.Max(save.签到轮数, 1), day = save.签到天数 + 1;
        if (day > JSON.Parse(SrcFactory.t_signinContainer.GetBean(round).Reward).Count)
        {
            round = SrcFactory.t_signinContainer.GetBean(round + 1) != null ? round + 1 : round;
            day = 1;
        }
        var msg = new 消息_签到信息 { 当前签到轮数 = round, 该轮签到天数 = day };
        msg.领取结果列表.Add(奖励(JSON.Parse(SrcFactory.t_signinContainer.GetBean(round).Reward)[day - 1]));
        return msg;
    }

    /// <summary>
    /// Today's sign-in, once the lobby is up: the client adds the day's reward as it shows the panel
    /// (UISignControlForm.RefreshAward), so the save gets it as the push goes.
    /// </summary>
    static void 签到(Session s)
    {
        玩家存档数据 save = 存档(s);
        消息_签到信息 msg = save == null ? null : 今日签到(save);
        if (msg == null)
            return;
        发放(s.Account, msg.领取结果列表);
        save.签到轮数 = msg.当前签到轮数;
        save.签到天数 = msg.该轮签到天数;
        save.上次签到日 = Days.Today;
        Console.WriteLine("signin " + s.Account.账号 + ": round " + msg.当前签到轮数 + " day " + msg.该轮签到天数 + ": " + 文本(msg.领取结果列表) + "; " + 余额(save));
        s.Send(MsgType.S2C_发送签到信息, msg);
    }

    /// <summary>
    /// The month card's gift (t_gifts 1, claimed through CardHandlers' C2S_领取礼包): once a UTC day
    /// (what was paid for, whatever the server's day) while the month card's buff runs.
    /// </summary>
    public static void 领取月卡礼包(Account a, 消息_领取礼包结果 reply)
    {
        玩家存档数据 save = a.存档;
        Buff buff;
        DateTime last;
        if (!save.BUFFS.TryGetValue((int)BUFF类型.海魔免死, out buff) || buff.到期时间 <= DateTime.UtcNow)
            reply.结果 = 礼包未解锁;
        else if (save.奖励礼包领取时间记录.TryGetValue(1, out last) && last.Date == DateTime.UtcNow.Date)
            reply.结果 = 礼包已满;
        else
        {
            save.奖励礼包领取时间记录[1] = DateTime.UtcNow;
            reply.领取结果列表 = 奖励(SrcFactory.t_giftsContainer.GetBean(1).Reward);
            发放(a, reply.领取结果列表);
        }
    }

    /// <summary>A t_integral page, once, when the pack points reach its condition: all its rewards, or the chosen one.</summary>
    static void 领取积分礼包(Session s, 消息_领取积分礼包 msg)
    {
        玩家存档数据 save = 存档(s);
        if (save == null)
            return;
        T_integralBean bean = SrcFactory.t_integralContainer.GetBean(msg.礼包ID);
        List<领取结果> rewards = bean == null ? null : 奖励(bean.Reward);
        var reply = new 消息_领取积分礼包结果 { 结果 = 成功 };
        if (bean == null)
            reply.结果 = 礼包不存在;
        else if (save.卡包抽取积分 < bean.Condition)
            reply.结果 = 积分不足;
        else if (save.积分领取奖励.ContainsKey(bean.Id))
            reply.结果 = 已领取;
        else if (bean.Kind == (int)IntegralKind.选 && (msg.选择奖励Index < 0 || msg.选择奖励Index >= rewards.Count))
            reply.结果 = 选择无效;
        else
        {
            reply.领取结果列表 = bean.Kind == (int)IntegralKind.选 ? new List<领取结果> { rewards[msg.选择奖励Index] } : rewards;
            save.积分领取奖励[bean.Id] = msg.选择奖励Index;
            发放(s.Account, reply.领取结果列表);
        }
        Console.WriteLine("points gift " + msg.礼包ID + " of " + s.Account.账号 + ": " + (reply.结果 != 成功 ? "refused " + reply.结果 : 文本(reply.领取结果列表) + "; " + 余额(save)));
        s.Send(MsgType.S2C_领取积分礼包结果, reply);
    }
}
