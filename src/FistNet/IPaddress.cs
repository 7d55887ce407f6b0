/*
 * Protobuf and binary serializable pair of an address string and an int port.
 */
using System;
using ProtoBuf;

namespace FistNet
{
    [ProtoContract]
    [Serializable]
    public class IPaddress
    {
        [ProtoMember(1)]
        public string address;
        [ProtoMember(2)]
        public int port;

        public IPaddress()
        {

        }
    }
}
