// Part of the Unity stand-in: the player loop that Unity itself runs. It keeps the live objects and
// behaviours, calls the messages found by reflection (Awake, OnEnable, Start, FixedUpdate, Update,
// LateUpdate, OnDisable, OnDestroy), runs coroutines, destroys at the end of the frame, fills the
// serialized fields that a scene or prefab would have set, and paces frames in real time. The host
// program calls RunFrame/Run; UNITY_SPEED (default 1) makes game time run that many times faster.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    internal sealed class SceneData
    {
        public readonly string Name;
        public SceneData(string name) { Name = name; }
        public static readonly SceneData DontDestroy = new SceneData("DontDestroyOnLoad");
        public static SceneData Active = new SceneData("Untitled");
        public static SceneData Building;
    }

    public static class Engine
    {
        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> s_DestroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();
        static readonly Stopwatch s_Clock = Stopwatch.StartNew();
        static double s_LastFrameReal, s_NextFrameAt;
        internal static int s_Defer;

        /// <summary>Game time runs this many times faster than real time (setting UNITY_SPEED).</summary>
        public static float Speed = float.TryParse(Environment.GetEnvironmentVariable("UNITY_SPEED"),
            System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float s) && s > 0 ? s : 1f;
        public static bool QuitRequested { get; internal set; }
        internal static double RealSeconds => s_Clock.Elapsed.TotalSeconds;

        // ---- objects --------------------------------------------------------------------------
        internal static void Register(GameObject go)
        {
            s_Objects.Add(go);
            if (go.m_Scene == null) go.m_Scene = SceneData.Building ?? SceneData.Active;
        }
        internal static IEnumerable<GameObject> AllObjects() => s_Objects.Where(g => !g.m_Destroyed).ToArray();
        internal static IEnumerable<GameObject> Roots() => AllObjects().Where(g => g.transform.parent == null);
        /// <summary>The live root objects in creation order, with the name of the scene each belongs to.</summary>
        public static (GameObject obj, string scene)[] RootObjects() => Roots().Select(g => (g, g.m_Scene.Name)).ToArray();

        internal static bool IsEngineType(Type t) => t.Assembly == typeof(Engine).Assembly;

        internal static void ComponentAdded(Component c)
        {
            if (!(c is MonoBehaviour mb)) return;
            GameObject go = c.gameObject;
            foreach (RequireComponent rc in c.GetType().GetCustomAttributes<RequireComponent>(true))
                if (go.GetComponents<Component>().All(x => !rc.m_Type.IsInstanceOfType(x))) go.AddComponent(rc.m_Type);
            if (!IsEngineType(mb.GetType())) FillPlaceholders(mb);
            if (!go.IsLive) return;
            s_Behaviours.Add(mb);
            if (s_Defer == 0 && go.activeInHierarchy) Wake(mb);
        }

        static void Wake(MonoBehaviour mb)
        {
            if (mb.m_Destroyed) return;
            if (!mb.m_Awoken) { mb.m_Awoken = true; Call(mb, "Awake"); }
            if (mb.enabled && !mb.m_EnableCalled && mb.gameObject.activeInHierarchy && !mb.m_Destroyed)
            {
                mb.m_EnableCalled = true;
                Call(mb, "OnEnable");
            }
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            GameObject go = mb.gameObject;
            if (go == null || !go.IsLive || s_Defer > 0 || !go.activeInHierarchy) return;
            if (mb.enabled) Wake(mb);
            else if (mb.m_EnableCalled) { mb.m_EnableCalled = false; Call(mb, "OnDisable"); }
        }

        /// <summary>Runs Awake and OnEnable down a tree that has just become active.</summary>
        internal static void Activate(GameObject go)
        {
            if (s_Defer > 0 || !go.IsLive || !go.activeInHierarchy) return;
            foreach (Component c in go.m_Components.ToArray())
                if (c is MonoBehaviour mb && go.activeInHierarchy) Wake(mb);
            foreach (Transform child in go.transform.m_Children.ToArray())
                if (child.gameObject.activeSelf) Activate(child.gameObject);
        }

        /// <summary>Runs OnDisable down a tree that has just become inactive and stops its coroutines.</summary>
        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
                if (c is MonoBehaviour mb)
                {
                    StopCoroutines(mb, x => true);
                    if (mb.m_EnableCalled) { mb.m_EnableCalled = false; Call(mb, "OnDisable"); }
                }
            foreach (Transform child in go.transform.m_Children.ToArray())
                if (child.gameObject.activeSelf) Deactivate(child.gameObject);
        }

        /// <summary>Runs a scene builder (or any batch of creations) with messages held back until it ends.</summary>
        internal static void Deferred(Action build, Func<IEnumerable<GameObject>> roots)
        {
            s_Defer++;
            try { build(); }
            catch (Exception e) { Debug.LogException(e); }
            finally { s_Defer--; }
            foreach (GameObject root in roots().ToArray()) Activate(root);
        }

        static readonly string[] s_MessageNames = { "Awake", "OnEnable", "Start", "FixedUpdate", "Update", "LateUpdate", "OnDisable", "OnDestroy" };
        static readonly Dictionary<Type, Func<MonoBehaviour, object>[]> s_Messages = new Dictionary<Type, Func<MonoBehaviour, object>[]>();

        /// <summary>A type's message methods (the most derived of each name, public or not), compiled once.</summary>
        static Func<MonoBehaviour, object>[] Messages(Type type)
        {
            if (s_Messages.TryGetValue(type, out var found)) return found;
            var calls = new Func<MonoBehaviour, object>[s_MessageNames.Length];
            for (int i = 0; i < calls.Length; i++)
            {
                MethodInfo m = null;
                for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethod(s_MessageNames[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m == null) continue;
                ParameterExpression mb = Expression.Parameter(typeof(MonoBehaviour));
                Expression call = Expression.Call(Expression.Convert(mb, m.DeclaringType), m);
                calls[i] = Expression.Lambda<Func<MonoBehaviour, object>>(m.ReturnType == typeof(void)
                    ? Expression.Block(call, Expression.Constant(null)) : Expression.Convert(call, typeof(object)), mb).Compile();
            }
            return s_Messages[type] = calls;
        }

        static void Call(MonoBehaviour mb, string message) => Call(mb, Array.IndexOf(s_MessageNames, message));

        static void Call(MonoBehaviour mb, int message)
        {
            Func<MonoBehaviour, object> call = (mb.m_Messages ??= Messages(mb.GetType()))[message];
            if (call == null) return;
            try
            {
                // Any message that returns an IEnumerator, Update included, starts a coroutine
                // here, whereas Unity runs only some messages such as Start as coroutines and
                // reports an error for an Update that is one.
                if (call(mb) is IEnumerator e) StartCoroutine(mb, e, null);
            }
            catch (Exception ex) { Debug.LogException(ex); }
        }

        // ---- destroy --------------------------------------------------------------------------
        internal static void QueueDestroy(Object obj, float delay) => s_DestroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed) return;
            switch (obj)
            {
                case GameObject go:
                    if (go.IsLive && go.activeInHierarchy) Deactivate(go);
                    Transform parent = go.transform.parent;
                    DestroyTree(go);
                    if (parent != null) parent.m_Children.Remove(go.transform);
                    break;
                case Transform _:
                    Debug.LogError("Destroying the transform component is not allowed.");
                    break;
                case Component c:
                    if (c is MonoBehaviour mb) DestroyBehaviour(mb, true);
                    c.gameObject.m_Components.Remove(c);
                    c.m_Destroyed = true;
                    break;
                default:
                    obj.m_Destroyed = true;
                    break;
            }
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c is MonoBehaviour mb) DestroyBehaviour(mb, false);
                c.m_Destroyed = true;
            }
            foreach (Transform child in go.transform.m_Children.ToArray()) DestroyTree(child.gameObject);
            go.m_Destroyed = true;
        }

        static void DestroyBehaviour(MonoBehaviour mb, bool disable)
        {
            StopCoroutines(mb, x => true);
            if (!mb.gameObject.IsLive) return;
            if (disable && mb.m_EnableCalled) { mb.m_EnableCalled = false; Call(mb, "OnDisable"); }
            if (mb.m_Awoken) Call(mb, "OnDestroy");
        }

        static void ProcessDestroys()
        {
            while (true)
            {
                var due = s_DestroyQueue.Where(p => p.Value <= Time.time).ToList();
                if (due.Count == 0) break;
                s_DestroyQueue.RemoveAll(p => p.Value <= Time.time);
                foreach (var p in due) DestroyNow(p.Key);
            }
            s_Objects.RemoveAll(g => g.m_Destroyed);
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
        }

        // ---- instantiate ----------------------------------------------------------------------
        internal static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject clone = CloneNode(src, map);
            foreach (var pair in map.ToArray())
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            return clone;
        }

        static GameObject CloneNode(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, true) { layer = src.layer, tag = src.tag };
            go.m_ActiveSelf = src.m_ActiveSelf;
            Transform st = src.transform, t = go.transform;
            t.localPosition = st.localPosition; t.localScale = st.localScale; t.localRotation = st.localRotation;
            if (st is RectTransform sr && t is RectTransform r)
            {
                r.sizeDelta = sr.sizeDelta; r.pivot = sr.pivot; r.anchorMin = sr.anchorMin; r.anchorMax = sr.anchorMax;
            }
            map[src] = go;
            map[st] = t;
            foreach (Component c in src.m_Components)
            {
                if (c is Transform) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.m_GameObject = go;
                if (c is Behaviour b) ((Behaviour)copy).m_Enabled = b.m_Enabled;
                go.m_Components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in st.m_Children) CloneNode(child.gameObject, map).transform.SetParent(t, false);
            return go;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in CopiedFields(from.GetType()))
                f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        /// <summary>Serialized fields of the game's classes and every field of the engine's own (events aside).</summary>
        static IEnumerable<FieldInfo> CopiedFields(Type type)
        {
            for (Type t = type; t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Event and delegate fields are not copied, so a clone keeps whatever its
                    // constructor set, whereas Unity's Instantiate copies an event's persistent
                    // listeners.
                    if (typeof(Events.UnityEventBase).IsAssignableFrom(f.FieldType) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (IsEngineType(t) || SerializedFields(t).Contains(f)) yield return f;
                }
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out Object m) ? m : o;
                case Array a:
                    var arr = (Array)a.Clone();
                    for (int i = 0; i < arr.Length; i++) arr.SetValue(CopyValue(arr.GetValue(i), map), i);
                    return arr;
                case IList list when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var copy = (IList)Activator.CreateInstance(v.GetType());
                    foreach (object item in list) copy.Add(CopyValue(item, map));
                    return copy;
                // Reference values other than engine objects, arrays and List<T>, such as
                // instances of [Serializable] classes, end up shared by the original and the
                // clone, whereas Unity's Instantiate gives the clone its own copy of each
                // serialized one.
                default: return v;
            }
        }

        internal static void AttachClone(GameObject clone, Transform parent)
        {
            s_Defer++;
            if (parent != null) clone.transform.SetParent(parent, false);
            s_Defer--;
            if (parent != null && !parent.gameObject.IsLive) return;
            var nodes = clone.GetComponentsInChildren<Transform>(true).Select(t => t.gameObject).ToArray();
            foreach (GameObject node in nodes)
            {
                node.m_IsAsset = false;
                Register(node);
            }
            foreach (GameObject node in nodes)
                foreach (Component c in node.m_Components.ToArray())
                    if (c is MonoBehaviour mb)
                    {
                        if (!IsEngineType(mb.GetType())) FillPlaceholders(mb);
                        s_Behaviours.Add(mb);
                    }
            Activate(clone);
        }

        // ---- serialized fields ----------------------------------------------------------------
        /// <summary>The fields Unity would serialize: public or [SerializeField], not static or [NonSerialized], not a multidimensional array.</summary>
        internal static FieldInfo[] SerializedFields(Type type)
        {
            if (s_Fields.TryGetValue(type, out FieldInfo[] cached)) return cached;
            var list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true))
                        && !typeof(Delegate).IsAssignableFrom(f.FieldType) && !(f.FieldType.IsArray && f.FieldType.GetArrayRank() > 1))
                        list.Add(f);
            return s_Fields[type] = list.ToArray();
        }

        /// <summary>
        /// What a scene or prefab would have set: each null serialized reference gets a placeholder (the
        /// game script of that type already above or under the owner, else a child named after the field
        /// carrying the component, or a blank asset), and strings, arrays, lists and
        /// [Serializable] objects are never null, as Unity's deserializer leaves them.
        /// </summary>
        internal static void FillPlaceholders(MonoBehaviour mb)
        {
            foreach (FieldInfo f in SerializedFields(mb.GetType()))
            {
                object v = f.GetValue(mb);
                Type ft = f.FieldType;
                if (typeof(Object).IsAssignableFrom(ft))
                {
                    // Unlike Unity, where a reference left unassigned stays null, this gives it a
                    // placeholder, so a null check in game code on such a field usually does not
                    // see null here; only an abstract or interface type is left null.
                    if ((Object)v == null) f.SetValue(mb, Placeholder(mb, f.Name, ft));
                }
                else if (v != null) continue;
                else if (ft == typeof(string)) f.SetValue(mb, "");
                else if (ft.IsArray) f.SetValue(mb, Array.CreateInstance(ft.GetElementType(), 0));
                else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(mb, Activator.CreateInstance(ft));
                else if (ft.IsClass && !ft.IsAbstract && ft.IsDefined(typeof(SerializableAttribute), false) && ft.GetConstructor(Type.EmptyTypes) != null)
                    f.SetValue(mb, Activator.CreateInstance(ft));
            }
        }

        static Object Placeholder(MonoBehaviour owner, string name, Type type)
        {
            if (!typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject))
            {
                if (type.IsAbstract) return null;
                var asset = (Object)Activator.CreateInstance(type, true);
                asset.name = name;
                return asset;
            }
            if (type == typeof(UI.Graphic) || type == typeof(UI.MaskableGraphic)) type = typeof(UI.Image);
            if (type.IsAbstract || type.IsInterface) return null;
            if (!IsEngineType(type) && type != typeof(GameObject))
            {
                // A script the scene already holds, above the owner or under it, is the one meant.
                for (Transform t = owner.transform; t != null; t = t.parent)
                    foreach (Component c in t.gameObject.m_Components)
                        if (type.IsInstanceOfType(c)) return c;
                Component below = owner.gameObject.GetComponentsInChildren<Component>(true).FirstOrDefault(type.IsInstanceOfType);
                if (below != null) return below;
            }
            Transform child = owner.transform.FindExisting(name) ?? owner.transform.Find(name);
            if (type == typeof(GameObject)) return child.gameObject;
            return child.gameObject.GetComponent(type);
        }

        // ---- coroutines -----------------------------------------------------------------------
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!owner.gameObject.IsLive || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(owner, routine, name);
            s_Coroutines.Add(co);
            co.Step();
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
                if (co.m_Owner == owner && which(co)) co.m_Done = true;
        }

        static void StepCoroutines()
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.m_Done) continue;
                if (co.m_Owner.m_Destroyed || !co.m_Owner.gameObject.activeInHierarchy) co.m_Done = true;
                else if (co.Ready()) co.Step();
            }
            s_Coroutines.RemoveAll(c => c.m_Done);
        }

        // ---- the frame ------------------------------------------------------------------------
        /// <summary>One frame: Start, FixedUpdate, Update, coroutines, LateUpdate, destroys, scene loads.</summary>
        public static void RunFrame()
        {
            double now = RealSeconds;
            // The real interval is multiplied by Speed and then capped by Time.maximumDeltaTime,
            // so unscaledDeltaTime is capped as well, whereas Unity limits only deltaTime with
            // that setting.
            float unscaled = Math.Min((float)(now - s_LastFrameReal) * Speed, Time.maximumDeltaTime);
            if (Time.frameCount == 0) unscaled = 0;
            s_LastFrameReal = now;
            Time.unscaledDeltaTime = unscaled;
            Time.unscaledTime += unscaled;
            Time.deltaTime = unscaled * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.frameCount++;

            MonoBehaviour[] all = s_Behaviours.ToArray();
            foreach (MonoBehaviour mb in all)
                if (!mb.m_Started && mb.m_Awoken && !mb.m_Destroyed && mb.isActiveAndEnabled)
                {
                    mb.m_Started = true;
                    Call(mb, "Start");
                }
            // FixedUpdate runs exactly once per frame, right before Update and with the same
            // variable deltaTime, unlike Unity, which runs it zero or more times a frame on a
            // fixed timestep.
            foreach (int message in new[] { 3, 4 })  // FixedUpdate, Update
                foreach (MonoBehaviour mb in all)
                    if (mb.m_Started && !mb.m_Destroyed && mb.m_Messages[message] != null && mb.isActiveAndEnabled) Call(mb, message);
            StepCoroutines();
            foreach (MonoBehaviour mb in all)
                if (mb.m_Started && !mb.m_Destroyed && mb.m_Messages[5] != null && mb.isActiveAndEnabled) Call(mb, 5);  // LateUpdate
            ProcessDestroys();
            SceneManagement.SceneManager.ProcessPending();
        }

        /// <summary>Sleeps until the next frame is due at Application.targetFrameRate (60 when unset).</summary>
        public static void Pace()
        {
            double interval = 1.0 / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60) / Speed;
            double now = RealSeconds;
            if (s_NextFrameAt > now) Thread.Sleep(TimeSpan.FromSeconds(s_NextFrameAt - now));
            s_NextFrameAt = Math.Max(now, s_NextFrameAt) + interval;
        }

        /// <summary>Runs paced frames until the condition holds or the real-time limit passes; false on timeout.</summary>
        public static bool RunUntil(Func<bool> done, double realSeconds)
        {
            double end = RealSeconds + realSeconds;
            while (!done())
            {
                if (RealSeconds > end || QuitRequested) return false;
                RunFrame();
                Pace();
            }
            return true;
        }

        /// <summary>Runs paced frames for the given game time.</summary>
        public static void RunFor(float gameSeconds)
        {
            float end = Time.time + gameSeconds;
            RunUntil(() => Time.time >= end, gameSeconds / Speed * 4 + 5);
        }
    }
}
