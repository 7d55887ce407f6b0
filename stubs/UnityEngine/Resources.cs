// Stand-in for Unity's Resources and AssetBundle: nothing is rendered, so a load returns a blank
// placeholder named after the path, the same one for the same path. A prefab path that the host's
// prefab table names (Resources.Prefabs) is built with the scripts it lists; prefabs are inert
// until Instantiate makes a live copy.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        /// <summary>Host side: prefab path (under Resources/) → code that adds the prefab's scripts and children.</summary>
        public static readonly Dictionary<string, Action<GameObject>> Prefabs = new Dictionary<string, Action<GameObject>>();
        static readonly Dictionary<(string, Type), Object> s_Loaded = new Dictionary<(string, Type), Object>();

        /// <summary>A new inert prefab object: it and its children get no messages until instantiated.</summary>
        public static GameObject CreatePrefab(string name) => new GameObject(name, true);

        public static Object Load(string path) => Load(path, typeof(GameObject));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type type)
        {
            if (type == typeof(Object)) type = typeof(GameObject);
            if (s_Loaded.TryGetValue((path, type), out Object found) && found != null) return found;
            string name = path.Substring(path.LastIndexOf('/') + 1);
            Object asset;
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject prefab = CreatePrefab(name);
                if (Prefabs.TryGetValue(path, out Action<GameObject> build)) build(prefab);
                asset = type == typeof(GameObject) ? (Object)prefab : prefab.GetComponent(type);
            }
            else
            {
                asset = (Object)Activator.CreateInstance(type, true);
                asset.name = name;
            }
            return s_Loaded[(path, type)] = asset;
        }
        public static ResourceRequest LoadAsync(string path) =>
            new ResourceRequest { m_Asset = Load(path), progress = 1f, isDone = true };
        public static void UnloadAsset(Object assetToUnload) { }
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { progress = 1f, isDone = true };
    }

    public class AssetBundleManifest : Object { }

    public class AssetBundle : Object
    {
        public static AssetBundle LoadFromMemory(byte[] binary) => new AssetBundle();
        public Object LoadAsset(string name) =>
            name == "AssetBundleManifest" ? new AssetBundleManifest { name = name } : Resources.Load(name);
        public void Unload(bool unloadAllLoadedObjects) { }
    }
}
