/*
 * Holds one handler per remote procedure and routes an incoming RPC message through the link to
 * the matching handler, returning the reply bytes.
 */
namespace FistNet
{
    public class RPCFuncs
    {
        public RpcFunc<int, int> test;
        public RpcFunc<int,限制赛_参赛结果> 限制赛参赛;
        public RpcFunc<int,限制赛_魔盒结果> 限制赛_开启魔盒;
        public RpcFunc<System.Collections.Generic.List<int>, 限制赛_保存套牌结果枚举> 限制赛_保存套牌;
        public RpcFunc<GM发放物资, string> GM_GiveGift;
        public RpcFunc<string, GM显示玩家数据> GM_SeacchPC;
        internal byte[] Call(RPCmsg rpc, LinkInClient link)
        {
            // Any 函数名 without its own case, including unknown values, falls to default and runs
            // the test handler. Where default sits among the cases does not affect matching.
            switch(rpc.函数名)
            {
                default: return link.DoRPCFunc(test, rpc);
                case RPCTYPE.限制赛参赛: return link.DoRPCFunc(限制赛参赛, rpc);
                case RPCTYPE.限制赛_开启魔盒: return link.DoRPCFunc(限制赛_开启魔盒, rpc);
                case RPCTYPE.限制赛_保存套牌: return link.DoRPCFunc(限制赛_保存套牌, rpc);
                case RPCTYPE.GM_SeacchPC: return link.DoRPCFunc(GM_SeacchPC, rpc);
                case RPCTYPE.GM_GiveGift: return link.DoRPCFunc(GM_GiveGift, rpc);
            }
        }
    }
}
