/*
 * One received message: its int type id and a stream over its body.
 */
using System.IO;

namespace FistNet
{
    public class RecMsg
    {
        public int type;
        public MemoryStream ms;

        public RecMsg(int type, MemoryStream ms)
        {
            this.type = type;
            this.ms = ms;
        }
    }
}
