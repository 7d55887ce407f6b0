using System.IO;
using UnityEngine;
using System;

public static class ResourceUtils
{
    public static string ServerAssetBundlePath {
        get {
            #if UNITY_ANDROID
            return "file:///d:/assetbundles";
            #else
            return "file:///d:/assetbundles";
            #endif
        }
    }

    public static string CheckUrl(string url)
    {
        return url.Replace(" ", "%20").Replace("#", "%23");
    }

    public static void CheckFolder(string path)
    {
        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }
    }

    public static string GetLocalPath(string path)
    {
        return Application.streamingAssetsPath + "/Resources/" + path;
    }

    public static string GetServerPath(string path)
    {
        return string.Format("{0}/{1}", ServerAssetBundlePath, path);
    }

    public static byte[] GetAssetBundleBytes(string path)
    {
        //如果本地有，那么直接加载本地的文件，否则返回资源里的文件
        var localPath = GetLocalPath(path);
        FLogger.Log(localPath);
        if (File.Exists(localPath))
        {
            try
            {
                using (FileStream fs = File.Open(localPath, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    var bytes = new byte[fs.Length];
                    fs.Read(bytes, 0, (int)fs.Length);
                    fs.Close();
                    return bytes;
                }
            }
            catch (Exception e)
            {
                FLogger.LogError("CreateAssetBunlde : " + e.ToString());
            }
            return null;
        }
        else
        {
            var n = path.LastIndexOf(".");
            FLogger.Assert(n != -1, "path {0} is no suffix!", path);
            UnityEngine.Object reqObj = Resources.Load(path.Substring(0, n));
            TextAsset reqBytes = reqObj as TextAsset;
            FLogger.Assert(reqBytes != null, "Load AssetBundle file {0} error!", path);
            return reqBytes.bytes;
        }
    }
    /// <summary>
    /// 替换本地资源
    /// </summary>
    public static void ReplaceLocalRes(string path,byte[] data)
    {
        var localPath = GetLocalPath(path);
        CheckFolder(Path.GetDirectoryName(localPath));
        try
        {
            using (FileStream fs = new FileStream(localPath, FileMode.Create))
            {
                fs.Write(data, 0, data.Length);
                fs.Close();
            }
            FLogger.Log("Replace " + localPath);
        }
        catch (Exception e)
        {
            FLogger.LogError(e);
            try { File.Delete(localPath); } catch (Exception) { }
        }
    }

    public static string PathToResourceName(string path)
    {
        FLogger.Assert(Path.GetExtension(path) == ".bytes", "argument path({0}) is not a AssetBundle file in PathToResourceName!", path);
        path = path.Substring(0, path.Length - 6);

        //scene assetbundle
        if (Path.GetExtension(path) == ".unity")
        {
            return Path.GetFileNameWithoutExtension(path);
        }

        var n = path.LastIndexOf("resources/");
        if (n != -1)
        {
            n += 10;
            var e = path.LastIndexOf(".");
            FLogger.Assert(e != -1, "resource {0} is no suffix!", path);
            path = path.Substring(n, e - n);
        }
        return path;
    }

    public static string ResourceToAssetName(string resName)
    {
        return Path.GetFileNameWithoutExtension(resName);
    }

    public static void LoadManifest(out AssetBundleManifest manifest)
    {
        var manifestBytes = ResourceUtils.GetAssetBundleBytes("assetbundlemanifest.bytes");
        AssetBundle manifesetAssetBundle = AssetBundle.LoadFromMemory(manifestBytes);
        manifest = manifesetAssetBundle.LoadAsset("AssetBundleManifest") as AssetBundleManifest;
        manifesetAssetBundle.Unload(false);
    }
}
