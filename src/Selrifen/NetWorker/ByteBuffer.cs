/*
 * A byte buffer with a position and a limit, used like java.nio.ByteBuffer: Put writes at the
 * position and grows the buffer past its first capacity when needed, Flip makes what was written
 * readable from 0, and Get reads up to the limit.
 */
using System;
using System.IO;

namespace Selrifen.NetWorker
{
    public class ByteBuffer
    {
        private byte[] data;
        private int position;
        private int limit;

        public ByteBuffer(int capacity)
        {
            data = new byte[capacity];
            limit = capacity;
        }

        public void Put(byte[] src)
        {
            Put(src, 0, src.Length);
        }

        public void Put(byte[] src, int offset, int length)
        {
            Reserve(length);
            Buffer.BlockCopy(src, offset, data, position, length);
            position += length;
        }

        public void Put(byte value)
        {
            Reserve(1);
            data[position++] = value;
        }

        /// <summary>
        /// Eight bytes, high byte first.
        /// </summary>
        public void PutLong(long value)
        {
            for (int shift = 56; shift >= 0; shift -= 8)
            {
                Put((byte)(value >> shift));
            }
        }

        public void Flip()
        {
            limit = position;
            position = 0;
        }

        public int Remain()
        {
            return limit - position;
        }

        public void Get(byte[] dst)
        {
            Require(dst.Length);
            Buffer.BlockCopy(data, position, dst, 0, dst.Length);
            position += dst.Length;
        }

        public byte Get()
        {
            Require(1);
            return data[position++];
        }

        public long GetLong()
        {
            long value = 0;
            for (int i = 0; i < 8; i++)
            {
                value = (value << 8) | Get();
            }
            return value;
        }

        private void Reserve(int length)
        {
            int end = position + length;
            if (end > data.Length)
            {
                Array.Resize(ref data, Math.Max(end, data.Length * 2));
            }
            if (end > limit)
            {
                limit = data.Length;
            }
        }

        private void Require(int length)
        {
            if (length > limit - position)
            {
                throw new EndOfStreamException("ByteBuffer: " + length + " bytes wanted, " + (limit - position) + " left");
            }
        }
    }
}
