/*
 * Writes StreamingAssets/, the data files Loading reads, from the readable tables of this folder
 * with the game's own classes: /Datas/t_*.bytes in the Excel layer's format (ByteBuffer and
 * ProtobufUtil), /Datas/*.pb and /language.proto by protobuf-net, and /Datas/sensitiveWords.txt.
 *     dotnet run --project tools/DataMaker -- StreamingAssets
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using ProtoBuf;
using Selrifen.NetWorker;

public static partial class DataMaker
{
    /// <summary>
    /// The absolute output folder, set once in Main before any writer runs. Table and the
    /// sensitive-word writer join it with Path.Combine, but Proto appends its file name by plain
    /// concatenation, so every name passed to Proto starts with "/".
    /// </summary>
    static string 输出目录;

    /// <summary>
    /// Every language entry the writers add, in the order they were added. Main serializes this
    /// list last, so an entry added after that line would never reach /language.proto.
    /// </summary>
    static readonly List<LanguageEntry> 语言 = new List<LanguageEntry>();

    public static void Main(string[] args)
    {
        // A relative argument resolves against the current working directory; with no argument the
        // folder is "StreamingAssets" there.
        输出目录 = Path.GetFullPath(args.Length > 0 ? args[0] : "StreamingAssets");
        // Creates the output folder and Datas below it before any writer runs; every .bytes, .pb
        // and .txt file under Datas depends on it. It does nothing if the folders already exist.
        Directory.CreateDirectory(Path.Combine(输出目录, "Datas"));
        // The order of these calls matters beyond file output: 文本 keeps the first texts given for
        // a key, so when two writers add the same key, the earlier writer's Chinese and English
        // win.
        写界面文本();
        写卡牌界面文本();
        写卡牌();
        写战役();
        写星海();
        写表格();
        写杂项();
        写公告和邮件();
        写战斗文本();
        写战役地图文本();
        写活动文本();
        写福利文本();
        // Runs after every writer, so one file holds all of their texts. It goes to the folder
        // root, not to Datas.
        Proto("/language.proto", new Language { Entries = 语言.ToArray() });
        Console.WriteLine("数据已写入 " + 输出目录);
    }

    /// <summary>
    /// One table row: its columns in the order the T_xBean's ReadBuff reads them, an int or a string
    /// (null or "" for an empty cell) each.
    /// </summary>
    static object[] Row(params object[] 列)
    {
        // Returns the params array itself, so a row is written inline. Table treats only boxed
        // ints as numbers and casts everything else to string, so each value must be an int, a
        // string or null.
        return 列;
    }

    /// <summary>
    /// Writes version 1, the row count, then every column: an int as a varint, a string as a varint
    /// length and its UTF-8 bytes. Each row is read back by the table's bean (T_xBean), so a row
    /// whose columns don't match its ReadBuff stops the tool.
    /// </summary>
    static void Table(string 表名, BeanExcel 行读者, params object[][] 行)
    {
        ByteBuffer buf = new ByteBuffer(1024);
        ProtobufUtil.WriteRawVarint32(buf, 1);
        ProtobufUtil.WriteRawVarint32(buf, 行.Length);
        foreach (object[] row in 行)
        {
            // Each row is built in its own buffer so it can be replayed through the bean before it
            // is appended to the table.
            ByteBuffer 行buf = new ByteBuffer(64);
            foreach (object 值 in row)
            {
                // A boxed enum is not an int here and falls to the string cast below, which throws
                // InvalidCastException. That is why callers write (int)奖励类型.金币 and similar casts.
                if (值 is int i)
                {
                    ProtobufUtil.WriteRawVarint32(行buf, i);
                }
                else
                {
                    // A null cell becomes "" and is written as a single zero length. Lengths count
                    // UTF-8 bytes, not characters: "cn" writes length 2, while "青铜" writes length
                    // 6, three bytes for each character.
                    byte[] 字节 = Encoding.UTF8.GetBytes((string)值 ?? "");
                    ProtobufUtil.WriteRawVarint32(行buf, 字节.Length);
                    行buf.Put(字节);
                }
            }
            // The row's bytes are copied into a fresh buffer and flipped so that ReadBuff starts
            // at the row's first byte and the limit falls exactly at its end.
            byte[] 行字节 = 取出(行buf);
            ByteBuffer 回读 = new ByteBuffer(行字节.Length);
            回读.Put(行字节);
            回读.Flip();
            行读者.ReadBuff(回读);
            // Leftover bytes mean the row has more columns than ReadBuff reads. Rows carry no
            // length prefix, so without this check the extra bytes would be read as the start of
            // the next row.
            if (回读.Remain() != 0)
            {
                // The message lists the row's values joined by commas; a null cell shows as an
                // empty field.
                throw new InvalidDataException(表名 + ": 行 " + string.Join(",", row) + " 的列与 ReadBuff 不符");
            }
            // Only bytes that ReadBuff consumed exactly reach the table, appended right after the
            // header and the rows before them.
            buf.Put(行字节);
        }
        // Any existing file of the same name is overwritten.
        File.WriteAllBytes(Path.Combine(输出目录, "Datas", 表名 + ".bytes"), 取出(buf));
    }

    /// <summary>
    /// Flip turns the written buffer into a readable one whose remaining length is the number of
    /// bytes written; Get then drains it into a new array, so each buffer is emptied once.
    /// </summary>
    static byte[] 取出(ByteBuffer buf)
    {
        buf.Flip();
        byte[] data = new byte[buf.Remain()];
        buf.Get(data);
        return data;
    }

    /// <summary>
    /// File.Create truncates an existing file, and the using block closes the stream even if
    /// Serialize throws.
    /// </summary>
    static void Proto<T>(string 文件名, T 值)
    {
        using (FileStream fs = File.Create(输出目录 + 文件名))
        {
            Serializer.Serialize(fs, 值);
        }
    }

    /// <summary>
    /// Adds a language entry (FR, DE and RU repeat EN) and returns its key.
    /// </summary>
    static string 文本(string key, string cn, string en)
    {
        // A linear search over all entries on each call. A repeated key keeps the first cn and en
        // and ignores the new ones, but the key is still returned, so callers can use the result
        // either way.
        if (!语言.Exists(e => e.Key == key))
        {
            语言.Add(new LanguageEntry { Key = key, CN = cn, EN = en, FR = en, DE = en, RU = en });
        }
        return key;
    }

    /// <summary>
    /// An entry keyed by its Chinese text, as most of the code's keys are.
    /// </summary>
    static string L(string cn, string en)
    {
        // Two calls with the same Chinese text but different English share one key, and the first
        // English text is the one kept.
        return 文本(cn, cn, en);
    }

    // The texts of the start path: Loading, Title, CreatePlayer, the network dialogs and GameMain.
    static void 写界面文本()
    {
        L("下载更新清单", "Downloading the update list");
        L("下载", "Downloading ");
        L("加载多国语", "Loading languages");
        L("加载多国语配置失败", "Failed to load the languages");
        L("加载游戏配置", "Loading game data");
        L("加载配置失败", "Failed to load the game data");
        L("Loading完成", "Loading complete");
        L("配置文件更新出错，无法进入游戏(MD5验证失败)", "The data update failed (MD5 check); the game cannot start");
        L("提示", "Notice");
        L("错误", "Error");
        L("正在连接...", "Connecting...");
        L("等待反馈...", "Waiting for a reply...");
        L("正在登录...", "Logging in...");
        L("正在注册...", "Registering...");
        L("正在进入游戏", "Entering the game");
        L("正在连接之前登录服务器...", "Connecting to your previous server...");
        L("登录成功", "Login successful");
        L("首页登录成功", "Logged in");
        L("切换账号成功", "Account switched");
        L("登陆失败", "Login failed");
        L("服务器维护中", "The server is under maintenance");
        L("请前往下载最新版本", "Please download the latest version");
        L("账号尚未登陆成功", "The account is not logged in yet");
        L("网络还未准备好，请稍后重试", "The network is not ready; please try again later");
        L("账号注册成功", "Account registered");
        L("等待注册超时", "Registration timed out");
        L("电子邮件格式错误", "Invalid e-mail address");
        L("密码修改", "Change password");
        L("密码修改成功", "Password changed");
        L("等待密码修改超时", "Password change timed out");
        L("验证码不正确", "Wrong verification code");
        L("新密码格式错误", "Invalid new password");
        L("两次输入密码不一致", "The passwords do not match");
        // The key is the enum member's name from ToString(), so renaming the member changes the
        // key the game looks up.
        L(账号登录结果.版本过期.ToString(), "This version is out of date");
        L(账号登录结果.需更新配置.ToString(), "The game data must be updated");
        L(账号登录结果.验证失败.ToString(), "Verification failed");
        L("无法连接网络", "Cannot connect to the network");
        L("服务器关闭", "The server is closed");
        L("您已断开连接，请重新登录", "You were disconnected; please log in again");
        L("重连错误", "Reconnection failed");
        L("您的账号已在其他设备上登录", "Your account logged in on another device");
        L("您的账号因违规已被封禁，请联系客服人员", "Your account is banned; please contact support");
        L("游戏服务器已关闭", "The game server is closed");
        L("长时间没有操作需重登录", "Idle too long; please log in again");
        L("角色名太短", "The name is too short");
        L("角色名太长", "The name is too long");
        L("角色名不能包含系统字符", "The name may not contain symbols");
        L("您输入的字符中含有敏感词汇请重新输入", "The name contains a forbidden word; please choose another");
        L("论坛", "Forum");
        L("启程", "Journey");
        L("真理", "Truth");
        // These keys are not the Chinese text itself, so they go through 文本 rather than L.
        文本("Language_CN", "简体中文", "Chinese");
        文本("Language_EN", "英语", "English");
        文本("Language_FR", "法语", "French");
        文本("Language_DE", "德语", "German");
        文本("Language_RU", "俄语", "Russian");
        L(账号注册结果.账号长度不合法.ToString(), "The account name must be 4 to 16 characters");
        L(账号注册结果.密码长度不合法.ToString(), "The password must be 6 to 16 characters");
        L(账号注册结果.账号含非法字符.ToString(), "The account name may hold only letters and digits");
        L(账号注册结果.两次密码不一致.ToString(), "The passwords do not match");
        L(账号注册结果.账号已存在.ToString(), "This account already exists");
        L(密保验证结果.账号不存在.ToString(), "No such account");
        L(密保验证结果.未绑定邮箱.ToString(), "This account has no e-mail address");
        L(密码修改结果.验证码错误.ToString(), "Wrong verification code");
        L("请求验证码", "Verification code");
        L("密码修改验证码已发送至你的注册邮箱，请查收并在10分钟内填写密码修改信息。", "A verification code was sent to your e-mail address: enter it with your new password within 10 minutes.");
        L("请求验证码超时", "The verification code request timed out");
        L("无法连接服务器", "Cannot connect to the server");
        L("退出登录", "Log out");
        L("即将退出游戏返回登录页面", "You will leave the game for the login screen");
        L("是否确认退出游戏", "Quit the game?");
        L("修改语言需重启后生效", "The new language takes effect after a restart");
        L("录像已过期，无法观看", "This replay has expired");
        文本("pve失败引导", "屡战屡败？去商店购买卡包，增强你的卡组吧。", "Lost again? Buy card packs in the shop to make your deck stronger.");

        // The guide (Guide.新手引导): the map, the shop, then the deck manager.
        L("关卡挑战", "Challenge a stage");
        文本("新手引导4", "挑战下一座岛屿", "Challenge the next island");
        文本("新手引导6", "购买卡包获得新的卡牌", "Buy a card pack to get new cards");
        文本("新手引导7", "打开卡组，使用新的卡牌", "Open your deck to use the new cards");
        文本("新手引导8", "这里是你拥有的全部卡牌", "Here are all the cards you own");
        文本("新手引导9", "这里是你的卡组", "Here are your decks");
        文本("新手引导10", "点击卡组进行编辑", "Tap a deck to edit it");
        文本("新手引导11", "卡组需要放满30张卡牌", "A deck needs 30 cards");
        文本("新手引导12", "点击卡组中的卡牌将它移出卡组", "Tap a card in the deck to take it out");
        文本("新手引导13", "点击新的卡牌将它加入卡组", "Tap a new card to put it into the deck");
        文本("新手引导14", "点击保存卡组", "Tap to save the deck");
    }

    // MiscDatas.pb, Tasks.pb, CardPacks.pb and the name check's word list.
    static void 写杂项()
    {
        // In the open-time settings, duration plus interval adds up to one day: 960 + 480 = 1440
        // minutes for ranked, and 120 + 1320 = 1440 for the vault.
        MiscGameData misc = new MiscGameData
        {
            配置版本号 = 6,
            粉尘转换价格 = { 5, 20, 100, 400 },
            稀有度对应战斗力 = { 10, 20, 40, 80 },
            卡组张数限制 = 30,
            卡组生物数建议值 = 20,
            低费生物数建议值 = 8,
            玩家活力值上限 = 100,
            玩家活力恢复时间间隔 = 6,
            活力气球回复量 = 20,
            活力气球刷间隔小时 = 4,
            金库失败次数每日上限 = 3,
            金库匹配时间上限 = 60,
            金库胜利奖励金币数量 = 50,
            金库要求战力 = 400,
            金库胜利次数上限 = 9,
            星海解锁战力要求 = 500,
            周赛开放时间设定 = new MiscGameData.联赛开放时间设定
            {
                开放时间 = new[]
                {
                    new 联赛开放时间设定item { 开放日 = DayOfWeek.Saturday, 开放UTC小时 = 12 },
                    new 联赛开放时间设定item { 开放日 = DayOfWeek.Saturday, 开放UTC小时 = 13 },
                    new 联赛开放时间设定item { 开放日 = DayOfWeek.Saturday, 开放UTC小时 = 14 },
                },
            },
            周赛匹配时间上限 = 60,
            周赛每次胜利奖励金钱 = 30,
            周赛新手排名奖励配置 = new[]
            {
                new 周赛排名奖励 { 最低名次 = 1, 金币 = 500, 粉尘 = 200, 紫卡 = 1 },
                new 周赛排名奖励 { 最低名次 = 10, 金币 = 200, 粉尘 = 100 },
                new 周赛排名奖励 { 最低名次 = 100, 金币 = 100 },
            },
            周赛排名奖励配置 = new[]
            {
                new 周赛排名奖励 { 最低名次 = 1, 金币 = 1000, 粉尘 = 500, 橙卡 = 1, 紫卡 = 1 },
                new 周赛排名奖励 { 最低名次 = 10, 金币 = 500, 粉尘 = 200, 紫卡 = 1 },
                new 周赛排名奖励 { 最低名次 = 100, 金币 = 200, 粉尘 = 100 },
            },
            流星拳赛相关 = new MiscGameData.流星拳赛设定
            {
                允许失败次数 = 3,
                参赛所需活力 = 20,
                可开包数 = 5,
                开启UTC时段 = { 12, 20 },
                最大胜利次数 = 7,
                每次胜利奖励金币 = 40,
            },
            积分赛匹配时间上限 = 60,
            积分赛要求战力 = 300,
            单日娱乐赛次数限制 = 20,
            单日积分赛次数限制 = 20,
            娱乐赛获胜奖励金币 = 10,
            积分赛获胜奖励金币 = 20,
            积分赛失败奖励金币 = 5,
            // ranked daily 08:00-24:00 UTC in seasons of four weeks, casual all day, the vault 12:00-14:00 UTC
            积分赛开放时间 = new 消息_PVP开放时间
            {
                最近开放UTC时间 = new DateTime(2024, 1, 1, 8, 0, 0, DateTimeKind.Utc), 开放持续分钟 = 960, 间隔分钟 = 480,
                本赛季结束时间 = new DateTime(2024, 1, 29, 0, 0, 0, DateTimeKind.Utc), 当前赛季 = 1,
            },
            娱乐赛开放时间 = new 消息_PVP开放时间 { 最近开放UTC时间 = new DateTime(2024, 1, 1, 0, 0, 0, DateTimeKind.Utc), 开放持续分钟 = 1440 },
            金库开放时间 = new 消息_PVP开放时间 { 最近开放UTC时间 = new DateTime(2024, 1, 1, 12, 0, 0, DateTimeKind.Utc), 开放持续分钟 = 120, 间隔分钟 = 1320 },
            梅基幻术盒粉尘加成比例 = 0.5f,
            米拉财富解锁开包数 = 10,
            各渠道新版下载地址 =
            {
                new 渠道对应下载地址 { 渠道名 = "Android", 下载地址 = "http://localhost/download/android" },
                new 渠道对应下载地址 { 渠道名 = "iOS", 下载地址 = "http://localhost/download/ios" },
            },
        };
        // Written before the weekday texts below, which read their days back out of this same
        // object.
        Proto("/Datas/MiscDatas.pb", misc);
        // Each open day is keyed by its DayOfWeek name, and the Chinese text takes the character
        // at index (int)day from a string that starts with Sunday, matching DayOfWeek's own
        // numbering: Saturday is 6, giving "六". All three slots are Saturday, so only the first
        // adds an entry and the other two hit the existing key.
        foreach (联赛开放时间设定item 开放 in misc.周赛开放时间设定.开放时间)
            文本(开放.开放日.ToString(), "星期" + "日一二三四五六"[(int)开放.开放日], 开放.开放日.ToString());

        // One daily task whose con of 3 matches the three wins named in its description.
        Proto("/Datas/Tasks.pb", new[]
        {
            new GameDatas.TaskConfig { title = "每日随机种族任务", description = "使用指定种族赢得3场战斗", con = 3, reward = 100 },
        });
        // Three pack configs with every field left at its default.
        Proto("/Datas/CardPacks.pb", new List<CardPackConfig> { new CardPackConfig(), new CardPackConfig(), new CardPackConfig() });

        // One word per line. UTF8Encoding(false) writes no byte-order mark, so the first word is
        // not prefixed with the mark's bytes.
        File.WriteAllLines(Path.Combine(输出目录, "Datas", "sensitiveWords.txt"), new[]
        {
            "GM", "gm", "管理员", "客服", "官方", "系统管理", "fuck", "shit", "bitch", "傻逼", "操你", "他妈的",
        }, new UTF8Encoding(false));
    }
}
