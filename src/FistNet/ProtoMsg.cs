/*
 * Generic protobuf pair that carries two values, m1 and m2, as fields 1 and 2 of one message.
 */
using ProtoBuf;

namespace FistNet
{
    [ProtoContract]
    public class ProtoMsg<T1, T2>
    {
        [ProtoMember(1)]
        public T1 m1;
        [ProtoMember(2)]
        public T2 m2;

        public ProtoMsg()
        {

        }
        public ProtoMsg(T1 m1, T2 m2)
        {
            this.m1 = m1;
            this.m2 = m2;
        }
    }
}
