using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using ProtoBuf;
using UnityEngine;
using Xunit;

// Loading sets statics that other tests set too (PveDB.所有战役), so this runs alone.
[CollectionDefinition("游戏数据", DisableParallelization = true)]
public class 游戏数据集合
{
}

// The committed StreamingAssets/ (made by tools/DataMaker) loads through the game's own loaders, in
// Loading's order.
[Collection("游戏数据")]
public class DataTests
{
    [Fact]
    public void 数据文件经游戏的加载器读出()
    {
        Singleton<SrcFactory>.Instance.Load("/Datas/", ".bytes");
        GameDatas.初始化();
        Assert.Equal(结果.成功, GameDatas.读取配置());
        战役 主线 = PveDB.获取战役(1);

        Assert.Equal(6, GameDatas.clientGameData.配置版本号);
        Assert.NotNull(GameDatas.clientGameData.流星拳赛相关);
        Assert.True(GameDatas.Cards_Dic.Values.OfType<dCard_Unit>().Count() >= 40);
        foreach (dCard_Other 法术 in GameDatas.Cards_Dic.Values.OfType<dCard_Other>().Where(c => c.种族 != 种族枚举.none))
        {
            Assert.NotNull(DBtools.GetEventMod(法术.效应1));
        }
        foreach (dCard_Unit 单位 in GameDatas.Cards_Dic.Values.OfType<dCard_Unit>().Where(u => u.自带BUFF > 0))
        {
            Assert.NotNull(DBtools.GetBuffMod(单位.自带BUFF));
        }
        Assert.True(主线.是否显示);
        Assert.Equal(2, 主线.地图列表.Count);
        Assert.All(主线.地图列表.SelectMany(m => m.关卡列表).SelectMany(s => s.关卡显示敌方卡牌编号),
            id => Assert.True(GameDatas.Cards_Dic.ContainsKey(id)));
        Assert.Equal(5, GameDatas.地狱远征星海信息.关卡ID字典.Count);

        // The last column of a few tables, so that a column out of order shows.
        Assert.Equal(5, SrcFactory.t_cardshopContainer.GetBean(3).Max);
        Assert.Equal(10, SrcFactory.t_expContainer.GetBean(30).Spirit);
        Assert.Equal("[2,2,3,3]", SrcFactory.t_taskContainer.GetBean((int)任务枚举.卡组战力).TaskReward);
        Assert.Equal("[[3,10],[4,10]]", SrcFactory.t_toolsbufContainer.GetBean(4).BuffEffect);
        Assert.Equal("再开{0}个卡包解锁", SrcFactory.t_gemStoreContainer.GetBean("com.selrifen.fistoftruth.mila").Des04);
        Assert.Equal(2, SrcFactory.t_cardpieceContainer.GetBean(102).Type);
        Assert.Equal(2, SrcFactory.t_functionContainer.GetBean((int)功能枚举.粉尘黑市).Value);

        using (FileStream fs = File.OpenRead(Application.streamingAssetsPath + "/language.proto"))
        {
            LanguageEntry[] 文本 = Serializer.Deserialize<Language>(fs).Entries;
            Assert.Contains(文本, e => e.Key == "加载游戏配置" && e.EN == "Loading game data");
            Assert.All(GameDatas.Cards_Dic.Keys, id => Assert.Contains(文本, e => e.Key == "Desc" + id));
        }
        Assert.Equal(结果.成功, GankTools.加载敏感字库(Application.streamingAssetsPath + "/Datas/sensitiveWords.txt"));
        Assert.True(GankTools.检测是否含有敏感字符("超级管理员"));
    }

    // The string literals that src/ looks up: GetTextByKey's, MessageBox's title and text, and the
    // battle tips' keys that BattleState hands to the client.
    [Fact]
    public void 代码查找的文本都在语言文件中()
    {
        string 代码 = string.Join("\n", Directory.GetFiles(Path.Combine(Application.streamingAssetsPath, "../src"), "*.cs", SearchOption.AllDirectories).Select(File.ReadAllText));
        using FileStream fs = File.OpenRead(Application.streamingAssetsPath + "/language.proto");
        var 键 = Serializer.Deserialize<Language>(fs).Entries.Select(e => e.Key).ToHashSet();
        Assert.Empty(new[] { @"(?:GetTextByKey|ShowMessage)\(", @"MessageBox\.ShowMessage\([^,]*,", @"客户端(?:提示单位静止异能|中心提示|表现结算效应)\((?:[^,""()]*,)*" }
            .SelectMany(调用 => Regex.Matches(代码, 调用 + @"\s*""((?:[^""\\]|\\.)*)""\s*[,)]").Select(m => Regex.Unescape(m.Groups[1].Value)))
            .Where(k => !键.Contains(k)).Distinct());
    }

    // The keys that src/ builds at run time: a result's prefix with each member that the server sends
    // and the screen shows, the enum names looked up as they are, the race penalty of 3 races and
    // more, and the server's own player, whose name the battle looks up. And the texts that the code
    // formats: the Chinese text takes the same values as the English one.
    [Fact]
    public void 运行时拼出的键都在语言文件中_中英文的占位符相同()
    {
        using FileStream fs = File.OpenRead(Application.streamingAssetsPath + "/language.proto");
        LanguageEntry[] 文本 = Serializer.Deserialize<Language>(fs).Entries;
        var 键 = 文本.Select(e => e.Key).ToHashSet();
        var 拼出的键 = 成员("匹配周赛结果_", 匹配周赛结果.成功, 匹配周赛结果.成功进入匹配, 匹配周赛结果.超时)
            .Concat(成员("匹配金库结果_", 匹配金库结果.成功, 匹配金库结果.超时, 匹配金库结果.胜利次数到上限, 匹配金库结果.成功进入匹配, 匹配金库结果.匹配取消))
            .Concat(成员("匹配限制赛结果_", 匹配限制赛结果.成功, 匹配限制赛结果.成功进入匹配, 匹配限制赛结果.超时))
            .Concat(成员("限制赛_参赛结果_", 限制赛_参赛结果.成功))
            .Concat(成员("限制赛_开启魔盒结果枚举_", 限制赛_开启魔盒结果枚举.开启))
            .Concat(成员("请求挑战星海结果_", 请求挑战星海结果枚举.成功))
            .Concat(成员("", 奖励类型.无)).Concat(成员<匹配类型枚举>("")).Concat(成员("", 战斗前页面类型.None))
            .Concat(成员("", 赛事类型.远征星海)).Concat(成员("", 赛事类型.远征星海).Select(k => k + "规则"))
            .Concat(成员("", 种族枚举.none, 种族枚举.四芒帝国, 种族枚举.无)).Concat(成员<任务枚举>("task"))
            .Concat(Enumerable.Range(3, 5).Select(n => n + "种族惩罚"))
            .Append("挑战者");
        Assert.Empty(拼出的键.Where(k => !键.Contains(k)).ToList());
        Assert.Empty(文本.Where(e => 占位符(e.CN) != 占位符(e.EN)).Select(e => e.Key).ToList());
    }

    static IEnumerable<string> 成员<T>(string 前缀, params T[] 调用处自己处理的) where T : struct, Enum
    {
        return Enum.GetValues<T>().Except(调用处自己处理的).Select(m => 前缀 + m);
    }

    static string 占位符(string 文本)
    {
        return string.Join(",", Regex.Matches(文本, @"\{\d+\}").Select(m => m.Value).Distinct().Order());
    }
}
