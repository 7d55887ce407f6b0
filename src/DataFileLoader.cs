/*
 * Reads a config file into a ByteBuffer and decompresses it with ByteBufferUtil. It looks in the
 * persistent data folder first and otherwise in the streaming assets folder. Write copies a
 * buffer's remaining bytes to a file.
 */
using UnityEngine;
using System;
using Selrifen.NetWorker;

using System.IO;
public sealed class DataFileLoader : Singleton<DataFileLoader>
{
    public DataFileLoader() { }

    public ByteBuffer Load(string name) {
       
        // name is appended with no separator added, so "/t_exp" yields persistentDataPath +
        // "/t_exp".
        string path = Application.persistentDataPath + name;
        // In the editor the persistent copy is ignored and the streaming assets copy is always
        // read.
        if (Application.isEditor || !File.Exists(path)) {
            path = Application.streamingAssetsPath + name;

        }

        try {
            ByteBuffer buf = new ByteBuffer(1024000);
            using (FileStream fs = new FileStream(path, FileMode.Open)) {
                byte[] temp = new byte[1024000];
                int size = fs.Read(temp, 0, temp.Length);
                while (size > 0) {
                    buf.Put(temp, 0, size);
                    size = fs.Read(temp, 0, temp.Length);
                }
            }
            buf.Flip();
            return ByteBufferUtil.Decompress(buf);
        }
        catch (Exception e) {
            // Any exception from opening, reading or decompressing is logged with the path, and
            // the method returns null.
            Debug.LogError(path + "配置文件读取错误");
            Debug.LogError(e);
            return null;
        }
    }


    public void Write(string name, ByteBuffer buf) {

        FileStream fs = new FileStream(name, FileMode.Create);

        byte[] bytes = new byte[buf.Remain()];
        buf.Get(bytes);
        fs.Write(bytes, 0, bytes.Length);
        fs.Close();
    }


}
