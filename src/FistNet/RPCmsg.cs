using ProtoBuf;

namespace FistNet
{
    /// <summary>
    /// RPC request (调用号, 函数名, 数据 = argument) or reply (调用号, 数据 = result).
    /// </summary>
    [ProtoContract]
    public class RPCmsg
    {
        [ProtoMember(1)]
        public int 调用号;
        [ProtoMember(2)]
        public RPCTYPE 函数名;
        [ProtoMember(3)]
        public byte[] 数据;

        public RPCmsg()
        {

        }
    }
}
