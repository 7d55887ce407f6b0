using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using UnityEngine;
using Xunit;

// Excel tables written in the layer's byte format and loaded as Loading does, through
// SrcFactory.LoadAssetComplete, DataFileLoader, ByteBufferUtil.Decompress and the container.
public class TableLoadTests
{
    // A varint: 7 bits a byte, low group first. A negative long gives the 10-byte form; a negative
    // int cast to uint gives the 5-byte form.
    static void 写整数(List<byte> o, long v)
    {
        ulong u = (ulong)v;
        for (; u >= 0x80; u >>= 7)
            o.Add((byte)(u | 0x80));
        o.Add((byte)u);
    }

    static void 写字符串(List<byte> o, string s)
    {
        byte[] b = Encoding.UTF8.GetBytes(s);
        写整数(o, b.Length);
        o.AddRange(b);
    }

    // Puts the file in its own folder under persistentDataPath, which DataFileLoader reads first.
    static void 加载(string table, byte[] data)
    {
        string folder = "/TableLoadTests-" + Guid.NewGuid().ToString("N") + "/";
        string dir = Application.persistentDataPath + folder;
        Directory.CreateDirectory(dir);
        try
        {
            File.WriteAllBytes(dir + table + ".bytes", data);
            Singleton<SrcFactory>.Instance.LoadAssetComplete(folder, table, ".bytes");
        }
        finally
        {
            Directory.Delete(dir, true);
        }
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void 段位表原样或zlib压缩都能读出(bool zlib)
    {
        int id = zlib ? 9201 : 9101;
        List<byte> o = new List<byte>();
        写整数(o, 3);
        写整数(o, 2);
        foreach (int row in new[] { id, id + 1 })
        {
            写整数(o, row);
            写字符串(o, "青铜" + row);
            写字符串(o, "");
            写整数(o, 100);
            写整数(o, -20);
            写字符串(o, "[[1,50]]");
            写整数(o, 300);
            写整数(o, 1);
            写整数(o, 2);
            写整数(o, 5);
            写整数(o, unchecked((uint)-3));
        }
        byte[] data = o.ToArray();
        if (zlib)
        {
            MemoryStream packed = new MemoryStream();
            using (ZLibStream z = new ZLibStream(packed, CompressionLevel.Optimal))
                z.Write(data);
            data = packed.ToArray();
        }

        加载("t_arenaRank", data);

        T_arenaRankBean second = SrcFactory.t_arenaRankContainer.GetBean(id + 1);
        Assert.NotNull(SrcFactory.t_arenaRankContainer.GetBean(id));
        Assert.Equal("青铜" + (id + 1), second.Rank);
        Assert.Null(second.Icon);
        Assert.Equal(100, second.Exp);
        Assert.Equal(-20, second.Deduct);
        Assert.Equal("[[1,50]]", second.Reward);
        Assert.Equal(new[] { 300, 1, 2, 5, -3 }, new[] { second.Max_exp, second.Ranktype, second.Star, second.Star_max, second.Expcharge });
    }

    // DataFileLoader reads into a 1,024,000-byte buffer; a larger file must come through whole.
    [Fact]
    public void 大于读缓冲的表完整读出()
    {
        List<byte> o = new List<byte>();
        写整数(o, 1);
        写整数(o, 2);
        写整数(o, 9301);
        写字符串(o, new string('x', 1100000));
        写整数(o, 9302);
        写字符串(o, "cn");

        加载("t_flag", o.ToArray());

        Assert.Equal(1100000, SrcFactory.t_flagContainer.GetBean(9301).Pic.Length);
        Assert.Equal("cn", SrcFactory.t_flagContainer.GetBean(9302).Pic);
    }
}
