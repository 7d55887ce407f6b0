// The game server's stand-in: the GM console (UIGM) and the test cheat panel (playerProperty). Only
// the accounts named in GAMESERVER_GM_ACCOUNTS (comma-separated; none by default) may use them. A GM
// command is the name of its result without 成功 and its numbers, as the client applies the result:
// 加钱 n, 加活力 n, 加卡牌 card [n], 加钻石 n, 加抽卡包积分 n, 增加充值金额 n, 加梅基幻术盒,
// 加班尼热气球, 加蕾拉许愿, 加月卡.
using System;
using System.Collections.Generic;
using System.Linq;
using FistNet;
using ProtoBuf;

public static class GmHandlers
{
    static readonly HashSet<string> GM账号 = new HashSet<string>(
        (Environment.GetEnvironmentVariable("GAMESERVER_GM_ACCOUNTS") ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries));
    /// <summary>The buffs (t_toolsbuf) the client adds for these results; the month card is buff 4.</summary>
    static readonly Dictionary<GM命令执行结果枚举, int> 增益 = new Dictionary<GM命令执行结果枚举, int>
    {
        [GM命令执行结果枚举.加班尼热气球成功] = 1,
        [GM命令执行结果枚举.加蕾拉许愿成功] = 2,
        [GM命令执行结果枚举.加梅基幻术盒成功] = 3,
        [GM命令执行结果枚举.加月卡成功] = (int)BUFF类型.海魔免死,
    };

    public static void Register(Server server)
    {
        server.Handlers[MsgType.C2S_GM命令] = (s, ms) => GM命令(s, Serializer.Deserialize<string>(ms) ?? "");
        server.Handlers[MsgType.C2S_临时添加所有卡] = (s, ms) => 添加所有卡(s);
        server.Handlers[MsgType.C2S_临时解锁卡包] = (s, ms) => 解锁卡包(s);
        server.Handlers[MsgType.C2S_临时加钱] = (s, ms) => 加钱(s, Serializer.Deserialize<消息_临时加钱>(ms));
    }

    /// <summary>
    /// The save of a GM's character, also made Player's so that the client's own functions change
    /// it; or null, refused with a line saying so.
    /// </summary>
    static 玩家存档数据 GM存档(Session s, string what)
    {
        if (s.LoggedIn && s.Account.玩家名称 != null && GM账号.Contains(s.Account.账号))
            return Player.玩家数据 = s.Account.存档;
        Console.WriteLine("gm refused " + s.Account?.账号 + ": " + what);
        return null;
    }

    static void GM命令(Session s, string text)
    {
        string[] words = text.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var reply = new GM命令执行结果 { GM执行类型 = GM命令执行结果枚举.命令无效, 结果 = new 领取结果() };
        玩家存档数据 save = GM存档(s, text);
        int?[] parsed = words.Skip(1).Select(w => int.TryParse(w, out int v) ? v : (int?)null).ToArray();
        int[] nums = parsed.Contains(null) ? null : parsed.Select(v => v.Value).ToArray();
        GM命令执行结果枚举 type;
        if (save != null && words.Length > 0 && nums != null && Enum.TryParse(words[0] + "成功", out type) && 执行(s, save, type, nums, reply.结果))
            reply.GM执行类型 = type;
        if (save != null)
            Console.WriteLine("gm " + s.Account.账号 + " " + text + ": " + reply.GM执行类型);
        s.Send(MsgType.S2C_GM命令执行结果, reply);
    }

    /// <summary>Changes the save as the client applies the result; false for a command of another form.</summary>
    static bool 执行(Session s, 玩家存档数据 save, GM命令执行结果枚举 type, int[] nums, 领取结果 结果)
    {
        int buff;
        if (增益.TryGetValue(type, out buff))
        {
            if (nums.Length != 0)
                return false;
            // the client adds the other buffs itself
            if (type == GM命令执行结果枚举.加月卡成功)
                Buffs.增加(s.Account, buff);
            else
                Player.增加BUFF(buff);
            return true;
        }
        if (type == GM命令执行结果枚举.加卡牌成功)
        {
            if (nums.Length < 1 || nums.Length > 2 || !GameDatas.Cards_Dic.ContainsKey(nums[0]))
                return false;
            结果.ID = nums[0];
            结果.数量 = nums.Length > 1 ? nums[1] : 1;
            Player.获得卡牌(结果.ID, 结果.数量);
            return true;
        }
        if (nums.Length != 1)
            return false;
        结果.数量 = nums[0];
        switch (type)
        {
            case GM命令执行结果枚举.加钱成功: save.金钱 += 结果.数量; return true;
            case GM命令执行结果枚举.加活力成功: save.活力 += 结果.数量; return true;
            case GM命令执行结果枚举.加钻石成功: save.钻石 += 结果.数量; return true;
            case GM命令执行结果枚举.加抽卡包积分成功: save.卡包抽取积分 += 结果.数量; return true;
            case GM命令执行结果枚举.增加充值金额成功: save.付费金额 += 结果.数量; return true;
            default: return false;
        }
    }

    /// <summary>
    /// Every card of a race, as many copies as a player may hold (Player.获得卡牌 adds one at a time); the
    /// wildcard pieces (race none) are no cards to own.
    /// </summary>
    static void 添加所有卡(Session s)
    {
        玩家存档数据 save = GM存档(s, "add all cards");
        if (save == null)
            return;
        foreach (dCard card in GameDatas.Cards_Dic.Values.Where(c => c.种族 != 种族枚举.none))
            for (int i = save.拥有卡牌.Count(c => c == card.ID); i < (card.稀有度 == 卡牌稀有度.传说 ? 1 : 3); i++)
                Player.获得卡牌(card.ID);
        Console.WriteLine("cheat all cards " + s.Account.账号 + ": " + save.拥有卡牌.Count + " cards");
    }

    /// <summary>The shop's packs are unlocked: the unlock (t_function) of each pack is met, a level or a pack's draws.</summary>
    static void 解锁卡包(Session s)
    {
        玩家存档数据 save = GM存档(s, "unlock packs");
        if (save == null)
            return;
        foreach (T_cardshopBean pack in SrcFactory.t_cardshopContainer.GetList)
        {
            T_functionBean unlock = SrcFactory.t_functionContainer.GetBean(pack.Unlock);
            if (unlock != null && unlock.Type == (int)解锁类型.等级解锁)
                save.等级 = Math.Max(save.等级, unlock.Value);
            else if (unlock != null && unlock.Type >= (int)解锁类型.新手包抽包数 && unlock.Type <= (int)解锁类型.专家包抽包数)
            {
                int pack抽取 = unlock.Type - (int)解锁类型.新手包抽包数 + 1;
                save.卡包抽取次数[pack抽取] = Math.Max(save.卡包抽取次数.TryGetValue(pack抽取, out int had) ? had : 0, unlock.Value);
            }
        }
        Console.WriteLine("cheat unlock packs " + s.Account.账号 + ": level " + save.等级 + ", draws " + string.Join(",", save.卡包抽取次数));
    }

    static void 加钱(Session s, 消息_临时加钱 msg)
    {
        玩家存档数据 save = GM存档(s, "add money");
        if (save == null)
            msg = new 消息_临时加钱();
        else
        {
            save.金钱 += msg.金钱;
            save.钻石 += msg.钻石;
            save.粉尘 += msg.粉尘;
            Console.WriteLine("cheat money " + s.Account.账号 + ": gold " + save.金钱 + " diamonds " + save.钻石 + " dust " + save.粉尘);
        }
        s.Send(MsgType.S2C_临时加钱结果, msg);
    }
}
