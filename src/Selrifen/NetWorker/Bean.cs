/*
 * Base for network message beans: subclasses implement WriteBuff and ReadBuff by calling the
 * protected helpers in the same field order both ways, since no field tags are written. Ints,
 * shorts, longs and length prefixes are varints through ProtobufUtil. Strings and byte arrays
 * carry a length prefix. Ids are fixed-width longs, and single bytes are written raw.
 */
using System.Text;

namespace Selrifen.NetWorker
{
    public abstract class Bean
    {
        public abstract bool WriteBuff(ByteBuffer buf);
        public abstract bool ReadBuff(ByteBuffer buf);

        protected void WriteInt(ByteBuffer buf, int value)
        {
            ProtobufUtil.WriteRawVarint32(buf, value);
        }
        protected void WriteInt(ByteBuffer buf, uint value)
        {
            ProtobufUtil.WriteRawVaruint32(buf, value);
        }
        /// <summary>
        /// Both null and an empty string write a length of 0, and ReadString turns 0 back into
        /// null, so an empty string comes back as null.
        /// </summary>
        protected void WriteString(ByteBuffer buf, string value)
        {
            if (value == null)
            {
                ProtobufUtil.WriteRawVarint32(buf, 0);
            }
            else
            {
                byte[] data = Encoding.UTF8.GetBytes(value);
                ProtobufUtil.WriteRawVarint32(buf, data.Length);
                buf.Put(data);
            }
        }
        /// <summary>
        /// The long is written as a varint, which differs from WriteId; the reader must pick
        /// ReadLong or ReadId to match.
        /// </summary>
        protected void WriteLong(ByteBuffer buf, long value)
        {
            ProtobufUtil.WriteRawVaruint64(buf, value);
        }
        protected void WriteBean(ByteBuffer buf, Bean value)
        {
            value.WriteBuff(buf);
        }
        /// <summary>
        /// A short is widened to a varint32 here and cut back by a cast in ReadShort.
        /// </summary>
        protected void WriteShort(ByteBuffer buf, short value)
        {
            ProtobufUtil.WriteRawVarint32(buf, value);
        }
        /// <summary>
        /// Writes one raw byte; for example, -1 goes out as 0xFF and ReadSbyte casts it back to -1.
        /// </summary>
        protected void WriteSbyte(ByteBuffer buf, sbyte value)
        {
            buf.Put((byte)value);
        }
        protected void WriteByte(ByteBuffer buf, byte value)
        {
            buf.Put(value);
        }
        protected void WriteBytes(ByteBuffer buf, byte[] value)
        {
            if (value == null)
            {
                ProtobufUtil.WriteRawVarint32(buf, 0);
            }
            else
            {
                ProtobufUtil.WriteRawVarint32(buf, value.Length);
                buf.Put(value);
            }
        }
        /// <summary>
        /// Always writes a fixed block through PutLong, however small the value is.
        /// </summary>
        protected void WriteId(ByteBuffer buf, long value)
        {
            buf.PutLong(value);
        }

        protected int ReadInt(ByteBuffer buf)
        {
            return ProtobufUtil.ReadRawVarint32(buf);
        }

        protected uint ReadUint(ByteBuffer buf)
        {
            return ProtobufUtil.ReadRawVaruint32(buf);
        }

        protected string ReadString(ByteBuffer buf)
        {
            int length = ProtobufUtil.ReadRawVarint32(buf);
            if (length <= 0)
            {
                return null;
            }
            else
            {
                // If fewer bytes remain than the length says, this returns null without reading
                // the payload, leaving the buffer just past the length prefix.
                if (buf.Remain() < length)
                {
                    return null;
                }
                else
                {
                    byte[] data = new byte[length];
                    buf.Get(data);
                    return Encoding.UTF8.GetString(data);
                }
            }
        }

        protected long ReadLong(ByteBuffer buf)
        {
            return ProtobufUtil.ReadRawVaruint64(buf);
        }

        protected long ReadId(ByteBuffer buf)
        {
            return buf.GetLong();
        }

        /// <summary>
        /// clazz must be a full type name found in the calling assembly. CreateInstance returns
        /// null when it finds none, and ReadBuff then throws.
        /// </summary>
        protected Bean ReadBean(ByteBuffer buf, string clazz)
        {
            Bean bean = (Bean)System.Reflection.Assembly.GetCallingAssembly().CreateInstance(clazz);
            bean.ReadBuff(buf);
            return bean;
        }

        protected short ReadShort(ByteBuffer buf)
        {
            return (short)ProtobufUtil.ReadRawVarint32(buf);
        }

        protected byte ReadByte(ByteBuffer buf)
        {
            return buf.Get();
        }

        protected sbyte ReadSbyte(ByteBuffer buf)
        {
            return (sbyte)buf.Get();
        }

        /// <summary>
        /// A length of 0 gives an empty array here, whereas ReadString gives null. A null array
        /// written by WriteBytes therefore comes back empty.
        /// </summary>
        protected byte[] ReadBytes(ByteBuffer buf)
        {
            int length = ProtobufUtil.ReadRawVarint32(buf);
            if (length <= 0)
            {
                return new byte[0];
            }
            else
            {
                if (buf.Remain() < length)
                {
                    return null;
                }
                byte[] data = new byte[length];
                buf.Get(data);
                return data;
            }
        }
    }
}
