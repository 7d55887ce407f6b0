/*
 * Checks the player's save on the client side, with no server. The first fact fills the tool-buff
 * table and PveDB's campaigns, builds a save, and round-trips it through protobuf inside a login
 * reply. It then loads the save with Player.载入数据 and reads the loaded view back. The second fact
 * checks that a task progress update changes only a task already in the day's list. The tables are
 * set through static members before loading.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using ProtoBuf;
using Selrifen.NetWorker;
using UnityEngine;
using Xunit;

// The player's save as the login reply carries it, and the client's view that Player.载入数据 builds.
public class SaveDataTests
{
    [Fact]
    public void 登录回复中的存档经protobuf往返后载入()
    {
        // t_toolsbuf row 9401: a permanent buff giving 25% more gold (effect 3)
        ByteBuffer buf = new ByteBuffer(32);
        // The row is written as raw varints followed by a length-prefixed UTF-8 effect string.
        // Flip turns the written buffer round so ReadBuff reads it from the start.
        foreach (int v in new[] { 1, 1, 9401, 1, 0 })
            ProtobufUtil.WriteRawVarint32(buf, v);
        byte[] effect = Encoding.UTF8.GetBytes("[[3,25]]");
        ProtobufUtil.WriteRawVarint32(buf, effect.Length);
        buf.Put(effect);
        buf.Flip();
        SrcFactory.t_toolsbufContainer.ReadBuff(buf);

        战役 战役 = new 战役 { 编号 = 1 };
        // The first map is empty, so level 11 sits on the second map. WarIndex 1 makes Player.当前战役
        // return this same campaign object.
        战役.地图列表.Add(new 战役地图());
        战役.地图列表.Add(new 战役地图 { 关卡列表 = { new 关卡 { 编号 = 11, 完成所需通关次数 = 3 } } });
        PveDB.所有战役 = new List<战役> { 战役 };
        PlayerPrefs.SetInt(ClientSetting.Account + "WarIndex", 1);

        玩家存档数据 存档 = new 玩家存档数据 { 金钱 = 500, 角色创建时间 = new DateTime(2024, 1, 2, 0, 0, 0, DateTimeKind.Utc) };
        存档.拥有卡牌.AddRange(new[] { 101, 101, 205 });
        存档.套牌列表.Add(new 套牌 { 名称 = "甲", Deck = new List<int> { 101, 205 } });
        玩家战役记录 记录 = new 玩家战役记录 { 战役编号 = 1, 已进入 = true };
        // Five wins against a level whose 完成所需通关次数 is 3: the campaign's valid win count comes out
        // as 3.
        记录.增加关卡记录(new 玩家关卡记录 { 编号 = 11, 胜利次数 = 5 });
        存档.战役记录列表.Add(记录);
        存档.BUFFS[9401] = new Buff { ID = 9401, 数量 = 1, 永久 = true };
        存档.商店商品[1] = new[] { 7, 8, 9 };
        存档.商店商品购买记录[1] = new[] { false, true, false };
        存档.奖励礼包领取时间记录[1] = new DateTime(2024, 3, 4, 5, 6, 7);
        存档.今日任务[任务枚举.每日随机种族任务] = new TaskSave { 进度 = 2 };
        存档.付费次数[付费类型枚举.米拉的财富] = 1;

        MemoryStream ms = new MemoryStream();
        // Wrapping the save in GS登录结果 exercises its protobuf form as the login reply carries it,
        // including the dictionaries and the UTC creation date.
        Serializer.Serialize(ms, new GS登录结果 { 结果 = 账号登录结果.成功, 数据 = 存档, 玩家名称 = "甲" });
        ms.Position = 0;
        Player.载入数据(Serializer.Deserialize<GS登录结果>(ms).数据);

        玩家存档数据 载入 = Player.玩家数据;
        Assert.Equal(new[] { 101, 101, 205 }, 载入.拥有卡牌);
        Assert.Equal("甲", 载入.套牌列表[0].名称);
        Assert.Equal(new[] { 101, 205 }, 载入.套牌列表[0].Deck);
        Assert.Same(战役, Player.当前战役);
        Assert.Equal(5, Player.获取玩家关卡记录(1, 11).胜利次数);
        Assert.Equal(3, Player.获取玩家战役有效胜利次数(1));
        // The 25 comes from the permanent buff 9401 in BUFFS, looked up in the table loaded above.
        Assert.Equal(25, Player.金币收益比例);
        Assert.Equal(存档.角色创建时间, 载入.角色创建时间);
        Assert.Equal(new[] { 7, 8, 9 }, 载入.商店商品[1]);
        Assert.Equal(new[] { false, true, false }, 载入.商店商品购买记录[1]);
        Assert.Equal(存档.奖励礼包领取时间记录[1], 载入.奖励礼包领取时间记录[1]);
        Assert.Equal(2, 载入.今日任务[任务枚举.每日随机种族任务].进度);
        Assert.Equal(1, 载入.付费次数[付费类型枚举.米拉的财富]);
    }

    [Fact]
    public void 任务进度只写入当日任务()
    {
        玩家存档数据 存档 = new 玩家存档数据();
        存档.今日任务[任务枚举.每日随机种族任务] = new TaskSave { 进度 = 1, 已领取奖品阶段 = 1 };

        存档.更新进度(new 消息_任务进度更新 { 任务 = 任务枚举.每日随机种族任务, 进度 = 4 });
        // 卡组战力 is not in 今日任务, and the update does not add it. The listed task's progress is
        // replaced, and its 已领取奖品阶段 is kept.
        存档.更新进度(new 消息_任务进度更新 { 任务 = 任务枚举.卡组战力, 进度 = 4 });

        Assert.Equal(4, 存档.今日任务[任务枚举.每日随机种族任务].进度);
        Assert.Equal(1, 存档.今日任务[任务枚举.每日随机种族任务].已领取奖品阶段);
        Assert.False(存档.今日任务.ContainsKey(任务枚举.卡组战力));
    }
}
