/*
 * A framed TCP endpoint that both sends and receives on one socket. Sends are serialized under a
 * lock on the socket, while a background thread started by StartReceive reads frames and sorts
 * them. Plain messages are queued for the owner to poll through RecMsg, and RPC requests are
 * answered on the receiving thread through RPC事件列表. RPC replies complete the RPC_Ret registered
 * under their call number. A send or receive failure clears 已连接.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using ProtoBuf;

namespace FistNet
{
    /// <summary>
    /// One TCP link, the same on both ends. Frame: int32 LE length of the rest, 1 byte kind
    /// (0 message, 1 RPC request, 2 RPC reply), then for a message an int32 LE type id and one
    /// protobuf-net body, for RPC an RPCmsg.
    /// </summary>
    public class LinkInClient
    {
        const byte 消息 = 0, RPC请求 = 1, RPC回复 = 2;

        public RPCFuncs RPC事件列表 = new RPCFuncs();

        private readonly Socket socket;
        private readonly Queue<RecMsg> 收到消息 = new Queue<RecMsg>();
        /// <summary>
        /// Pending reply callbacks keyed by call number; each one is removed when its reply
        /// arrives.
        /// </summary>
        private readonly Dictionary<int, Action<byte[]>> 等待回复 = new Dictionary<int, Action<byte[]>>();
        /// <summary>
        /// Interlocked.Increment hands out 1 first, then 2, 3 and so on, unique across threads.
        /// </summary>
        private int 调用号;
        private volatile bool connected;

        // The bool's meaning is not in the callers (always false); it is ignored.
        public LinkInClient(Socket socket, bool unused) : this(socket)
        {
        }

        public LinkInClient(Socket socket)
        {
            this.socket = socket;
            connected = socket.Connected;
        }

        public bool 已连接
        {
            get { return connected; }
        }

        public void StartReceive()
        {
            Thread t = new Thread(接收循环);
            // As a background thread, the receiver does not keep the process alive.
            t.IsBackground = true;
            t.Start();
        }

        public void SendMsg<T>(MsgType type, T msg)
        {
            MemoryStream ms = new MemoryStream();
            ms.Write(BitConverter.GetBytes((int)type), 0, 4);
            Serializer.Serialize(ms, msg);
            发送(消息, ms.ToArray());
        }

        public RecMsg RecMsg()
        {
            lock (收到消息)
            {
                // Returns null when the queue is empty, so the owner polls repeatedly rather than
                // blocking.
                return 收到消息.Count > 0 ? 收到消息.Dequeue() : null;
            }
        }

        public void 断开(string reason)
        {
            connected = false;
            // Shutdown can throw on a link that is already down; the throw is swallowed so Close
            // still runs.
            try
            {
                socket.Shutdown(SocketShutdown.Both);
            }
            catch (Exception)
            {
            }
            socket.Close();
        }

        /// <summary>f is not called here: it only fixes the generic arguments.</summary>
        public RPC_Ret<TRet> Rpc<TArg, TRet>(RpcFunc<TArg, TRet> f, RPCTYPE t, TArg arg)
        {
            RPC_Ret<TRet> ret = new RPC_Ret<TRet>();
            RPCmsg rpc = new RPCmsg();
            rpc.调用号 = Interlocked.Increment(ref 调用号);
            rpc.函数名 = t;
            rpc.数据 = 序列化(arg);
            lock (等待回复)
            {
                // The callback is registered before the send, so a reply that arrives quickly
                // still finds it. Null reply data deserializes from an empty stream.
                等待回复[rpc.调用号] = data => ret.完成(Serializer.Deserialize<TRet>(new MemoryStream(data ?? new byte[0])));
            }
            发送(RPC请求, 序列化(rpc));
            return ret;
        }

        public byte[] DoRPCFunc<A, B>(RpcFunc<A, B> f, RPCmsg rpc)
        {
            // With no handler the reply carries null data, which the caller's callback reads as an
            // empty stream.
            if (f == null)
                return null;
            A arg = Serializer.Deserialize<A>(new MemoryStream(rpc.数据 ?? new byte[0]));
            return 序列化(f(arg));
        }

        private static byte[] 序列化<T>(T value)
        {
            MemoryStream ms = new MemoryStream();
            Serializer.Serialize(ms, value);
            return ms.ToArray();
        }

        private void 发送(byte kind, byte[] body)
        {
            // For example, a 10-byte body gives a 15-byte frame whose length field is 11, the kind
            // byte plus the body.
            byte[] frame = new byte[5 + body.Length];
            BitConverter.GetBytes(1 + body.Length).CopyTo(frame, 0);
            frame[4] = kind;
            body.CopyTo(frame, 5);
            try
            {
                // The receive thread also sends RPC replies, and the lock keeps two frames from
                // interleaving on the socket.
                lock (socket)
                {
                    socket.Send(frame);
                }
            }
            catch (Exception e) when (e is SocketException || e is ObjectDisposedException)
            {
                connected = false;
            }
        }

        private void 接收循环()
        {
            try
            {
                while (true)
                {
                    byte[] head = 读取(4);
                    // A null header short-circuits the body read. A zero length yields an empty
                    // frame, and the frame[0] access in 处理 then throws; that throw is caught below
                    // and ends the loop.
                    byte[] frame = head == null ? null : 读取(BitConverter.ToInt32(head, 0));
                    if (frame == null)
                        break;
                    处理(frame);
                }
            }
            catch (Exception e)
            {
                // Socket errors and disposal end the loop silently; any other error is written to
                // stderr.
                if (!(e is SocketException || e is ObjectDisposedException))
                    Console.Error.WriteLine(e);
            }
            connected = false;
        }

        private void 处理(byte[] frame)
        {
            if (frame[0] == 消息)
            {
                // The type id sits at bytes 1 to 4 and the body starts at byte 5. The MemoryStream
                // wraps the frame array rather than copying it.
                RecMsg msg = new RecMsg(BitConverter.ToInt32(frame, 1), new MemoryStream(frame, 5, frame.Length - 5));
                lock (收到消息)
                {
                    收到消息.Enqueue(msg);
                }
                return;
            }
            // Requests and replies share the RPCmsg layout after the kind byte.
            RPCmsg rpc = Serializer.Deserialize<RPCmsg>(new MemoryStream(frame, 1, frame.Length - 1));
            if (frame[0] == RPC请求)
            {
                RPCmsg reply = new RPCmsg();
                reply.调用号 = rpc.调用号;
                reply.函数名 = rpc.函数名;
                // The handler runs on the receive thread, and its result goes back with the same
                // call number.
                reply.数据 = RPC事件列表.Call(rpc, this);
                发送(RPC回复, 序列化(reply));
                return;
            }
            Action<byte[]> done;
            lock (等待回复)
            {
                // Replies with an unknown or already answered call number are dropped.
                if (!等待回复.TryGetValue(rpc.调用号, out done))
                    return;
                等待回复.Remove(rpc.调用号);
            }
            // The callback is invoked outside the lock, on the receive thread.
            done(rpc.数据);
        }

        // Returns null when the peer has closed the link.
        private byte[] 读取(int n)
        {
            byte[] buf = new byte[n];
            int got = 0;
            while (got < n)
            {
                // Receive returns 0 only when the peer has closed the connection gracefully.
                int r = socket.Receive(buf, got, n - got, SocketFlags.None);
                if (r == 0)
                    return null;
                got += r;
            }
            return buf;
        }
    }
}
