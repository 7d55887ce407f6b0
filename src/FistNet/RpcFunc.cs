/*
 * Shape of an RPC handler: one argument in, one result out.
 */
namespace FistNet
{
    public delegate TRet RpcFunc<TArg, TRet>(TArg arg);
}
