/*
 * Names the RPC functions; RPCmsg.函数名 carries one of these, test being 0.
 */
namespace FistNet
{
    public enum RPCTYPE
    {
        test,
        限制赛参赛,
        限制赛_开启魔盒,
        限制赛_保存套牌,
        GM_SeacchPC,
        GM_GiveGift,
    }
}
