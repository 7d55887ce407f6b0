// Stand-in for UnityEngine.SceneManagement: scenes are built by code from the table that the host
// registers (SceneManager.Register). A load happens at the end of the frame; Single first destroys
// every root object not kept by DontDestroyOnLoad; Additive keeps them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> s_Table = new Dictionary<string, Action>();
        static readonly List<(string name, LoadSceneMode mode, AsyncOperation op)> s_Pending = new List<(string, LoadSceneMode, AsyncOperation)>();

        /// <summary>Host side: the code that builds a scene's root objects and their scripts.</summary>
        public static void Register(string sceneName, Action build) => s_Table[sceneName] = build;
        /// <summary>Names of the scenes loaded now, the active one first.</summary>
        public static string[] LoadedScenes =>
            new[] { SceneData.Active.Name }.Concat(Engine.RootObjects().Select(r => r.scene)).Distinct().ToArray();

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        public static void LoadScene(string sceneName, LoadSceneMode mode) => s_Pending.Add((sceneName, mode, null));
        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
            s_Pending.Add((sceneName, mode, op));
            return op;
        }

        internal static void ProcessPending()
        {
            foreach (var p in s_Pending.ToArray())
            {
                if (p.op != null && !p.op.allowSceneActivation) { p.op.progress = 0.9f; continue; }
                s_Pending.Remove(p);
                Load(p.name, p.mode);
                if (p.op != null) { p.op.progress = 1f; p.op.isDone = true; }
            }
        }

        static void Load(string name, LoadSceneMode mode)
        {
            if (!s_Table.TryGetValue(name, out Action build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            Debug.Log("[Scene] load " + name + " (" + mode + ")");
            if (mode == LoadSceneMode.Single)
                foreach (var (root, _) in Engine.RootObjects())
                    if (root.Scene != SceneData.DontDestroy) Engine.DestroyNow(root);
            var scene = new SceneData(name);
            if (mode == LoadSceneMode.Single) SceneData.Active = scene;
            SceneData.Building = scene;
            try
            {
                Engine.Deferred(build, () => Engine.RootObjects().Where(r => r.obj.Scene == scene).Select(r => r.obj));
            }
            finally { SceneData.Building = null; }
        }
    }
}
