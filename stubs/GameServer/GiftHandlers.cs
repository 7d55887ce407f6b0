// The game server's stand-in: C2S_领取礼包 for the month card's gift (1) alone. The card collection's
// handler of the same message (gifts 2 and 3) takes WelfareHandlers.领取月卡礼包 as its gift 1 in
// place of this file.
using System;
using FistNet;
using ProtoBuf;

public static class GiftHandlers
{
    public static void Register(Server server)
    {
        server.Handlers[MsgType.C2S_领取礼包] = (s, ms) =>
        {
            int id = Serializer.Deserialize<int>(ms);
            var reply = new 消息_领取礼包结果 { 结果 = -1, 礼包ID = id };
            if (WelfareHandlers.存档(s) != null && id == 1)
            {
                reply.结果 = 0;
                WelfareHandlers.领取月卡礼包(s.Account, reply);
            }
            Console.WriteLine("gift " + id + " of " + s.Account?.账号 + ": " + (reply.结果 < 0 ? "refused " + reply.结果 : WelfareHandlers.文本(reply.领取结果列表)));
            s.Send(MsgType.S2C_领取礼包结果, reply);
        };
    }
}
