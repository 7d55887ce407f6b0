/*
 * Protobuf varints on a ByteBuffer: 7 bits a byte, low group first, high bit set while more bytes
 * follow. A negative int32 is written sign-extended to 10 bytes as protobuf does; the readers take
 * up to 10 bytes and keep the low bits, so the 5-byte form of a negative int reads back as well.
 */
using System.IO;

namespace Selrifen.NetWorker
{
    public static class ProtobufUtil
    {
        public static void WriteRawVarint32(ByteBuffer buf, int value)
        {
            if (value >= 0)
            {
                WriteRawVaruint32(buf, (uint)value);
            }
            else
            {
                WriteRawVaruint64(buf, value);
            }
        }

        public static void WriteRawVaruint32(ByteBuffer buf, uint value)
        {
            WriteRawVaruint64(buf, value);
        }

        public static void WriteRawVaruint64(ByteBuffer buf, long value)
        {
            ulong rest = (ulong)value;
            while (rest >= 0x80)
            {
                buf.Put((byte)(rest | 0x80));
                rest >>= 7;
            }
            buf.Put((byte)rest);
        }

        public static int ReadRawVarint32(ByteBuffer buf)
        {
            return (int)ReadRawVaruint64(buf);
        }

        public static uint ReadRawVaruint32(ByteBuffer buf)
        {
            return (uint)ReadRawVaruint64(buf);
        }

        public static long ReadRawVaruint64(ByteBuffer buf)
        {
            long result = 0;
            for (int shift = 0; shift < 70; shift += 7)
            {
                byte b = buf.Get();
                result |= (long)(b & 0x7F) << shift;
                if ((b & 0x80) == 0)
                {
                    return result;
                }
            }
            throw new InvalidDataException("varint longer than 10 bytes");
        }
    }
}
