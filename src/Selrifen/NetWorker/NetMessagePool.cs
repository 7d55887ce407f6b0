/*
 * The registry of the Bean-based network layer: each message id with the class names of its
 * message and of its handler.
 */
using System.Collections.Generic;

namespace Selrifen.NetWorker
{
    public class NetMessagePool
    {
        private Dictionary<int, string> messages = new Dictionary<int, string>();
        private Dictionary<int, string> handlers = new Dictionary<int, string>();

        protected void Register(int id, string messageClass, string handlerClass)
        {
            messages[id] = messageClass;
            handlers[id] = handlerClass;
        }
    }
}
