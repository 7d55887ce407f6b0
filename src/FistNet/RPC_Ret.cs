using UnityEngine;

namespace FistNet
{
    /// <summary>
    /// Yielded by a coroutine until the RPC reply has arrived; msg then holds the result.
    /// </summary>
    public class RPC_Ret<T> : CustomYieldInstruction
    {
        public T msg;
        private volatile bool done;

        public override bool keepWaiting => !done;

        internal void 完成(T result)
        {
            msg = result;
            done = true;
        }
    }
}
