/*
 * Unpacks a data file read whole into a ByteBuffer: gzip data (1F 8B) and zlib data (78 01, 5E,
 * 9C or DA) are inflated, anything else is passed through as it is.
 */
using System.IO;
using System.IO.Compression;

namespace Selrifen.NetWorker
{
    public static class ByteBufferUtil
    {
        /// <summary>
        /// Reads what remains of buf and returns a new buffer holding the unpacked bytes, ready to
        /// read from 0.
        /// </summary>
        public static ByteBuffer Decompress(ByteBuffer buf)
        {
            byte[] data = new byte[buf.Remain()];
            buf.Get(data);
            Stream input = new MemoryStream(data);
            if (data.Length >= 2 && data[0] == 0x1F && data[1] == 0x8B)
            {
                input = new GZipStream(input, CompressionMode.Decompress);
            }
            else if (data.Length >= 2 && data[0] == 0x78 && (data[1] == 0x01 || data[1] == 0x5E || data[1] == 0x9C || data[1] == 0xDA))
            {
                input = new ZLibStream(input, CompressionMode.Decompress);
            }
            MemoryStream output = new MemoryStream();
            input.CopyTo(output);
            ByteBuffer result = new ByteBuffer((int)output.Length);
            result.Put(output.ToArray());
            result.Flip();
            return result;
        }
    }
}
