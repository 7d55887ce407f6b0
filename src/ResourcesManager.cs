/*
 * Loads resources and scenes asynchronously and hands them to registered handlers, with a time
 * limit on the work done each frame. A request goes through StartLoad into mLoadWatings.
 * FixedUpdate starts the Unity async operation and moves the packer to mLoadingList. When the load
 * finishes, the packer moves to mLoadeds and into the priority queue mWatingCreate. LateUpdate
 * then pops packers from that queue and runs one handler per step until about 30 ms have been
 * spent. Each request retains its packer. Releasing it to zero, or calling UnLoad, drops it from
 * mLoadeds and counts towards a batch that triggers Resources.UnloadUnusedAssets and then a
 * garbage collection.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine.SceneManagement;

public partial class ResourcesManager : UnitySingleton<ResourcesManager> {

    /// <summary>
    /// Cast to int, these values become the async operation priority in FixedUpdate (None 0, BB 1,
    /// AA 2). LateUpdate compares them numerically, so AA outranks BB and BB outranks None.
    /// </summary>
    public enum LoadPriority
    {
        None,
        BB,
        AA,
    }

    /// <summary>
    /// Normal assets are instantiated once per handler. Other assets are passed as the loaded
    /// object itself. Scene goes through SceneManager instead of Resources.
    /// </summary>
    public enum LoadAssetType
    { 
        Normal,
        Scene,
        Other
    }

    /// <summary>
    /// A three-level queue with one FIFO list per priority: mAA for AA, mBB for BB and mCC for
    /// None. Count is the total across all three lists.
    /// </summary>
    public class SortLinkList<T>
    {
        public int Count;
        private LinkedList<T> mAA = new LinkedList<T>();
        private LinkedList<T> mBB = new LinkedList<T>();
        private LinkedList<T> mCC = new LinkedList<T>();
        public SortLinkList ()
	    {
	    }

        /// <summary>
        /// A priority outside the three cases adds nothing and leaves Count unchanged.
        /// </summary>
        public void Add(T value,LoadPriority priority)
        { 
            switch(priority)
            {
                case LoadPriority.None:
                    mCC.AddLast(value);
                    Count++;
                    break;
                case LoadPriority.AA:
                    mAA.AddLast(value);
                    Count++;
                    break;
                case LoadPriority.BB:
                    mBB.AddLast(value);
                    Count++;
                    break;
            }
        }

        /// <summary>
        /// Returns the first value the delegate accepts, or default (null for packers) when none
        /// matches. The search order is mCC, then mAA, then mBB, which is not the same as the Pop
        /// order.
        /// </summary>
        public T Find(FindDelegate findDelegate)
        { 
            if (mCC.Count > 0)
            { 
                var temp = mCC.First;
                while (true)
                {
                    if (findDelegate(temp.Value))
                    {
                        return temp.Value;
                    }
                    var next = temp.Next;
                    if (next == null)
                        break;
                    temp = next;        
                }
            }

            if (mAA.Count > 0)
            {
                var temp = mAA.First;
                while (true)
                {
                    if (findDelegate(temp.Value))
                    {
                        return temp.Value;
                    }
                    var next = temp.Next;
                    if (next == null)
                        break;
                    temp = next;
                }
            }

            if (mBB.Count > 0)
            {
                var temp = mBB.First;
                while (true)
                {
                    if (findDelegate(temp.Value))
                    {
                        return temp.Value;
                    }
                    var next = temp.Next;
                    if (next == null)
                        break;
                    temp = next;
                }
            }

            return default(T);

        }

        public delegate bool FindDelegate(T value);

        /// <summary>
        /// Removes only the first occurrence, taken from the first list that holds it. Count drops
        /// only when something was actually removed.
        /// </summary>
        public void Remove(T value)
        {
            if (mCC.Remove(value))
            {
                Count--;
                return;
            }
            if (mAA.Remove(value))
            {
                Count--;
                return;
            }
            if (mBB.Remove(value))
            {
                Count--;
                return;
            }

        }

        /// <summary>
        /// Dequeues from the front of mAA first, then mBB, then mCC. For example, with one BB item
        /// queued before one AA item, the AA item comes out first. Returns default when all three
        /// lists are empty.
        /// </summary>
        public T Pop ()
        { 
            if (mAA.Count > 0)
            {
                var node = mAA.First;
                mAA.RemoveFirst();
                Count--;
                return node.Value;
            }

            if (mBB.Count > 0)
            {
                var node = mBB.First;
                mBB.RemoveFirst();
                Count--;
                return node.Value;
            }

            if (mCC.Count > 0)
            {
                var node = mCC.First;
                mCC.RemoveFirst();
                Count--;
                return node.Value;
            }

            return default(T);
        }
    }

    
    /// <summary>
    /// Holds the handlers waiting for one asset. Each handler runs once, in the order it was added,
    /// and is then discarded.
    /// </summary>
    public class ActionList
    { 
        private LinkedList<ActionHandlerBase> mActionList = new LinkedList<ActionHandlerBase>();
        public ActionList ()
	    { 
	    }

        public int Count
	    {
		    get { return mActionList.Count;}
	    }

        /// <summary>
        /// Stamps the handler with the callback's hash code, which the matching Remove overload
        /// recomputes to find it again.
        /// </summary>
        public static ActionHandlerBase Get<T>(Callback<T> handle) where T : UnityEngine.Object
        {
            var action = new ActionHandler<T>(handle);
            action.HashCode = handle.GetHashCode();
            return action;
        }


        //-- 增加绑定参数的注册
        public static ActionHandlerBase Get<T, U1>(Callback<T, U1> handle, U1 userData) where T : UnityEngine.Object
        {
            var action = new ActionHandler_U1<T, U1>(handle, userData);
            // The key is the sum of the delegate and user-data hash codes. For example, hashes 100
            // and 5 give 105, so Remove must be passed the same callback and user data.
            action.HashCode = handle.GetHashCode() + (userData == null ? 0 : userData.GetHashCode());
            return action;
        }

        public static ActionHandlerBase Get<T, U1, U2>(Callback<T, U1, U2> handle, U1 userData1, U2 userData2) where T : UnityEngine.Object
        {
            var action = new ActionHandler_U2<T, U1, U2>(handle, userData1, userData2);
            action.HashCode = handle.GetHashCode() + (userData1 == null ? 0 : userData1.GetHashCode()) + (userData2 == null ? 0 : userData2.GetHashCode());
            return action;
        }

        /// <summary>
        /// Duplicates are allowed; each Add produces one more invocation.
        /// </summary>
        public void Add(ActionHandlerBase action)
        {
            mActionList.AddLast(action);
        }

        /// <summary>
        /// Drops every pending handler at once.
        /// </summary>
        public void Remove()
        {
            mActionList.Clear();
        }

        /// <summary>
        /// Removes only the first handler whose stored hash matches; later handlers with the same
        /// hash stay queued.
        /// </summary>
        public bool Remove<T>(Callback<T> handle)
        { 
            if (mActionList.Count > 0)
            {
                int hashCode = handle.GetHashCode();
                var temp = mActionList.First;
                while (true)
                {
                    if (temp.Value.HashCode == hashCode)
                    {
                        mActionList.Remove(temp);
                        return true;
                    }
                    var next = temp.Next;
                    if (next == null)
                        break;
                    temp = next;
                }
            }
            return false;
        }

        public bool Remove<T, U1>(Callback<T, U1> handle, U1 userData)
        {
            if (mActionList.Count > 0)
            {
                int hashCode = handle.GetHashCode() + (userData == null ? 0 : userData.GetHashCode());
                var temp = mActionList.First;
                while (true)
                {
                    if (temp.Value.HashCode == hashCode)
                    {
                        mActionList.Remove(temp);
                        return true;
                    }
                    var next = temp.Next;
                    if (next == null)
                        break;
                    temp = next;
                }
            }
            return false;
        }

        public bool Remove<T, U1, U2>(Callback<T, U1, U2> handle, U1 userData1, U2 userData2)
        {
            if (mActionList.Count > 0)
            {
                int hashCode = handle.GetHashCode() + (userData1 == null ? 0 : userData1.GetHashCode()) + (userData2 == null ? 0 : userData2.GetHashCode());
                var temp = mActionList.First;
                while (true)
                {
                    if (temp.Value.HashCode == hashCode)
                    {
                        mActionList.Remove(temp);
                        return true;
                    }
                    var next = temp.Next;
                    if (next == null)
                        break;
                    temp = next;
                }
            }
            return false;
        }

        /// <summary>
        /// Runs and removes the front handler, then returns true while handlers remain. The list
        /// must not be empty, which is why ResourcePacker.Invoke checks Count first.
        /// </summary>
        public bool Invoke(UnityEngine.Object current)
        { 
            var node = mActionList.First;
            mActionList.RemoveFirst();
            node.Value.Invoke(current);
            return mActionList.Count > 0;
        }
    }

    /// <summary>
    /// Wraps a callback delegate together with the hash key that ActionList uses to remove it.
    /// </summary>
    public abstract class ActionHandlerBase
    {
        /// <summary>
        /// Set by ActionList.Get and compared by the ActionList.Remove overloads.
        /// </summary>
        public int HashCode = 0;
        protected System.Delegate handler;
        public ActionHandlerBase(System.Delegate action)
        {
            handler = action;
        }
        
        public abstract void Invoke(UnityEngine.Object current);
        
        /// <summary>
        /// Reports false once Clear has dropped the delegate.
        /// </summary>
        public virtual bool IsAction()
        {
            return handler != null;
        }

        public void Clear()
        {
            handler = null;
        }
    }

    public partial class ActionHandler<T> : ActionHandlerBase where T : UnityEngine.Object
    {
        public ActionHandler(System.Delegate action)
            : base(action)
        {
        }
    }

    //-- 1参数用户数据
    public partial class ActionHandler_U1<T, U1> : ActionHandlerBase where T : UnityEngine.Object
    {
        /// <summary>
        /// User data kept beside the delegate and counted in its removal hash.
        /// </summary>
        U1 userData;
        public ActionHandler_U1(System.Delegate action, U1 userData)
            : base(action)
        {
            this.userData = userData;
        }
    }

    //-- 2参数用户数据
    public partial class ActionHandler_U2<T, U1, U2> : ActionHandlerBase where T : UnityEngine.Object
    {
        U1 userData1;
        U2 userData2;
        public ActionHandler_U2(System.Delegate action, U1 userData1, U2 userData2)
            : base(action)
        {
            this.userData1 = userData1;
            this.userData2 = userData2;
        }
    }

    
    /// <summary>
    /// State for one named asset across loading, creation and release. Code is the hash of Name and
    /// is the key in every manager map. Original holds the loaded asset.
    /// </summary>
    public class PackerBase
    {
        public string Name = string.Empty;
        public int Code;
        public Object Original;
        public AsyncOperation AsyncOperation;
        public ActionList Actions = new ActionList();
        /// <summary>
        /// StartLoad overwrites this on every request, so the most recent request's priority wins.
        /// </summary>
        public LoadPriority Priority;
        /// <summary>
        /// Set only after a successful load. Only loaded packers are removed from mLoadeds when
        /// released.
        /// </summary>
        public bool IsLoaded = false; 
        public LoadAssetType AssetType = LoadAssetType.Normal;

        int mReferenceCounting = 0;
        public int ReferenceCounting
	    {
		    get { return mReferenceCounting;}
	    }

        /// <summary>
        /// Called once per StartLoad request. Each Release call or callback-specific Release undoes
        /// one of these.
        /// </summary>
        public void Retain()
        {
            mReferenceCounting++;
        }
        /// <summary>
        /// When the count reaches zero or below, the manager drops the packer from mLoadeds (if it
        /// is loaded). Further Release calls decrement again but find nothing to remove.
        /// </summary>
        public void Release()
        {
            mReferenceCounting--;
            if (mReferenceCounting <= 0)
            {
                UnitySingleton<ResourcesManager>.Instance.Remove(this);
            }
        }

        //-- 实现该方法来调用回调处理
        public virtual bool Invoke()
        {
            return true;
        }

        protected Object Instantiate()
        {
            var current = Object.Instantiate(Original);
            return current;
        }
    }

    public class ResourcePacker : PackerBase
    { 
        public ResourcePacker ()
	    {
	    }
        /// <summary>
        /// Runs one handler per call and returns whether more remain. LateUpdate keeps calling it
        /// until this returns false. A Normal asset gets a fresh Instantiate copy for each handler.
        /// Scene and Other types receive Original itself, which is never set for scene loads.
        /// </summary>
        public override bool Invoke()
        {
            if (Actions.Count <= 0)
            {
                return false;
            }
            UnityEngine.Object obj = null;
            if (AssetType == LoadAssetType.Normal)
            {
                obj = Instantiate();
                return Actions.Invoke(obj);
            }
            else
            {
                obj = Original;
                return Actions.Invoke(obj);
            }
        }
    }

    /// <summary>
    /// Where a packer sits in the pipeline. InLoadList and LoadingProcess come before the load
    /// completes; CreateProcess and InCreateList come after it.
    /// </summary>
    enum PackerState
    { 
        None,
        LoadingProcess,
        InLoadList,
        CreateProcess,
        InCreateList,
    }

    /// <summary>
    /// The packer LateUpdate is currently running handlers for. mNextCreatePacker holds a candidate
    /// that has been popped but not yet started, or a packer that was displaced by a
    /// higher-priority one.
    /// </summary>
    private PackerBase mNowCreatePacker = null;
    private PackerBase mNextCreatePacker = null;

    /// <summary>
    /// Packers whose assets finished loading, keyed by Code.
    /// </summary>
    private Map<int, PackerBase> mLoadeds= new Map<int,PackerBase>();
    /// <summary>
    /// Packers requested but not yet started. FixedUpdate starts and empties this map on its next
    /// call.
    /// </summary>
    private Map<int, PackerBase> mLoadWatings= new Map<int,PackerBase>();
    /// <summary>
    /// Packers whose async operation is in flight.
    /// </summary>
    private Map<int, PackerBase> mLoadingList = new Map<int, PackerBase>();
    private SortLinkList<PackerBase> mWatingCreate = new SortLinkList<PackerBase>();
    /// <summary>
    /// Keys collected during iteration and removed from mLoadingList afterwards, so the map is not
    /// changed while it is being walked.
    /// </summary>
    private List<int> mDeleteCacheList = new List<int>();

    int mWatingDestroyCount = 0;            //-- 等待释放的数量，用于批量销毁了一定的数量后进行一次性的资源释放操作
    const int maxDestroyCount = 80;        //-- 触发资源释放的资产数量

    /// <summary>
    /// Non-null while a batch unload is running. A new batch cannot start until it finishes and the
    /// collection has run.
    /// </summary>
    AsyncOperation mAsyncRelease = null;

    /// <summary>
    /// Three steps run each fixed tick. First, start the waiting loads. Second, move finished loads
    /// onward. Third, drive the batched unload and garbage collection.
    /// </summary>
    private void FixedUpdate() 
    {
        if (mLoadWatings.Count > 0)
        {
            mLoadWatings.Begin();
            while (mLoadWatings.Next())
		    {
                if (mLoadWatings.Value.AssetType == LoadAssetType.Scene)
                {
                    // Scenes use SceneManager.LoadSceneAsync; everything else uses
                    // Resources.LoadAsync.
                    mLoadWatings.Value.AsyncOperation = SceneManager.LoadSceneAsync(mLoadWatings.Value.Name);
                }
                else 
                { 
                    mLoadWatings.Value.AsyncOperation = Resources.LoadAsync(mLoadWatings.Value.Name);
                }
                
                mLoadWatings.Value.AsyncOperation.priority = (int)mLoadWatings.Value.Priority;
                mLoadingList.Add(mLoadWatings.Value.Code, mLoadWatings.Value);
            }
            // The map is cleared only after the whole walk, so every waiting packer is started
            // before any entry is dropped.
            mLoadWatings.Clear();
        }

        if (mLoadingList.Count > 0)
        {
            mLoadingList.Begin();
            while (mLoadingList.Next())
            {
                if (!mLoadingList.Value.IsLoaded)
                {
                    // A packer stays here across ticks until its operation reports isDone.
                    if (mLoadingList.Value.AsyncOperation != null && mLoadingList.Value.AsyncOperation.isDone)
                    {
                        bool ops = true;
                        if (mLoadingList.Value.AssetType != LoadAssetType.Scene)
                        {
                                // Scene loads produce no ResourceRequest, so only other types read
                                // their asset.
                                var ctex = mLoadingList.Value.AsyncOperation as ResourceRequest;
                                mLoadingList.Value.Original = ctex.asset;
                                // A failed load is logged and dropped from mLoadingList. It never
                                // reaches mLoadeds or the create queue, so its handlers are never
                                // run.
                                if (mLoadingList.Value.Original == null)
                                {
                                    FLogger.LogError("资源加载失败 ... {0}", mLoadingList.Value.Name);
                                    ops = false;
                                    mDeleteCacheList.Add(mLoadingList.Value.Code);
                            }
                        }
                        if (ops)
                        { 
                            //-- 这里可以销毁 AsyncOperation
                            mLoadingList.Value.AsyncOperation = null;
                            // The packer becomes visible to StartLoad as loaded and joins the
                            // create queue at its current priority.
                            mLoadeds.Add(mLoadingList.Value.Code, mLoadingList.Value);
                            this.PushCreateList(mLoadingList.Value, mLoadingList.Value.Priority);
                            mLoadingList.Value.IsLoaded = ops;
                            mDeleteCacheList.Add(mLoadingList.Value.Code);
                        }
                    }
                }
            }

            if (mDeleteCacheList.Count > 0)
            {
                for (int i = 0; i < mDeleteCacheList.Count; i++)
                {
                    mLoadingList.Remove(mDeleteCacheList[i]);
                }
                mDeleteCacheList.Clear();
            }
        }

        // The unload is started only when no other unload is running. The count is reset as it
        // starts. The else branch then waits for the unload to finish before forcing a garbage
        // collection, so the collection never overlaps the unload.
        if (mWatingDestroyCount >= maxDestroyCount && mAsyncRelease == null)
        {
            mAsyncRelease = Resources.UnloadUnusedAssets();
            FLogger.Log("正在释放资源 ...");
            mWatingDestroyCount = 0;
        }
        else if (mAsyncRelease != null)
        {
            if (mAsyncRelease.isDone)
            {
                mAsyncRelease = null;
                FLogger.Log("正在释放内存 ...");
                System.GC.Collect();
            }
        }
    }

    private Stopwatch mWatch = new Stopwatch();
    /// <summary>
    /// Runs handlers in a loop. Each step fills mNextCreatePacker from the queue, lets it take over
    /// if nothing is running or if it has higher priority, and runs one handler of the current
    /// packer. The loop exits when nothing is left to run or the stopwatch passes mFrameMaxMs.
    /// </summary>
    private void LateUpdate()
    {
        //-- 需要控制生成的时间，每帧不能超过30毫秒，主要是为UI预留时间
        while (true)
        {
            // Packers with no handlers left, for example after a Release removed them all, are
            // popped and skipped.
            if (mNextCreatePacker == null && mWatingCreate.Count > 0)
            {
                do
                {
                    mNextCreatePacker = mWatingCreate.Pop();
                } while (mNextCreatePacker != null && mNextCreatePacker.Actions.Count == 0);
            }

            //-- 在每帧中检查是否需要更新当前的生成体
            if (mNextCreatePacker != null)
            {
                if (mNowCreatePacker == null)
                {
                    mNowCreatePacker = mNextCreatePacker;
                    mNextCreatePacker = null;
                }
                else if(mNowCreatePacker.Priority < mNextCreatePacker.Priority)
                {
                    PackerBase temp = mNowCreatePacker;
                    mNowCreatePacker = mNextCreatePacker;
                    mNextCreatePacker = temp;
                }
            }

            if (mNowCreatePacker != null)
            {
                mWatch.Start();
                // False means the packer's handlers are exhausted, so the next step picks a new
                // packer.
                if (!mNowCreatePacker.Invoke())
                { 
                    mNowCreatePacker = null;
                }
                mWatch.Stop();
                // The stopwatch keeps accumulating across Start/Stop pairs until it is Reset, so
                // the limit applies to the whole frame. For example, handlers taking 4 ms each
                // stop after the eighth, at 32 ms.
                if (mWatch.ElapsedMilliseconds > mFrameMaxMs)
                {
                    mWatch.Reset();
                    break;
                }
            }
            else
            {
                mWatch.Reset();
                break;
            }
        }

    }

    private int mFrameMaxMs = 30;

    void PushCreateList(PackerBase packer, LoadPriority priority) 
    {
        mWatingCreate.Add(packer,priority);
    }

    /// <summary>
    /// Only Code is used as the key. The packer's Priority is assigned afterwards by StartLoad.
    /// </summary>
    void PushLoadWaitList(PackerBase packer, LoadPriority priority)
    {
        mLoadWatings.Add(packer.Code, packer);
    }
    /// <summary>
    /// Only loaded packers leave mLoadeds. Each removal adds one to the count that triggers batch
    /// unloading at maxDestroyCount.
    /// </summary>
    void Remove(PackerBase packer)
    {
        if (packer.IsLoaded)
        {
            mLoadeds.Remove(packer.Code);
            mWatingDestroyCount++;
        }
    }

    /// <summary>
    /// 正在多线程加载的对象，上层的资源管理器是不存储正在Load中的AssetBundle资源，只有当这个资产包加载结束后，才认为是加载完成过的资产包
    /// </summary>
    /// <param name="code"></param>
    /// <returns></returns>
    PackerState GetLoadingPackerState(int code, out PackerBase packer)
    {
        if (mLoadWatings.ContainsKey(code))
        {
            packer = mLoadWatings[code];
            return PackerState.InLoadList;
        }
        else if (mLoadingList.ContainsKey(code))
        {
            packer = mLoadingList[code];
            return PackerState.LoadingProcess;
        }
        packer = null;
        return PackerState.None;
    }

    /// <summary>
    /// 生成队列中的对象
    /// </summary>
    /// <param name="code"></param>
    /// <returns></returns>
    PackerState GetCreatePackerState(int code, out PackerBase packer)
    {
        //-- 在创建进程中
        if (mNowCreatePacker != null && mNowCreatePacker.Code == code)
        {
            packer = mNowCreatePacker;
            return PackerState.CreateProcess;
        }
        else
        {
            //-- 在生成等待队列中
            packer = mWatingCreate.Find((PackerBase thePacker) =>
            {
                if (thePacker.Code == code)
                {
                    return true;
                }
                return false;
            });
            if (packer != null)
            {
                return PackerState.InCreateList;
            }
        }

        return PackerState.None;
    }

    /// <summary>
    /// Packers are keyed by the name's hash code, so repeated requests for a name share one packer.
    /// A loaded packer that is not already being created or queued for creation goes back into the
    /// create queue. An unknown name gets a new ResourcePacker in the wait list. A packer already
    /// waiting or loading just gains the handler.
    /// </summary>
    private PackerBase StartLoad(string name, ActionHandlerBase action, LoadAssetType assetType ,LoadPriority priority)
    {
        //-- 这里需要设置计数以及优先级
        int code = name.GetHashCode();

        //-- 指定优先级到队列
        PackerBase packer;
        if (mLoadeds.ContainsKey(code))
        {
            if (GetCreatePackerState(code, out packer) == PackerState.None)
            {
                packer = mLoadeds[code];
                
                this.PushCreateList(packer, priority);
            }
        }
        else
        {
            if (GetLoadingPackerState(code, out packer) == PackerState.None)
            {
                packer = new ResourcePacker();
                packer.Name = name;
                packer.Code = code;
                packer.AssetType = assetType;
                
                this.PushLoadWaitList(packer, priority);
            }
        }
        
        // Every path reaches here with a non-null packer. The handler is appended, priority takes
        // the caller's value and the reference count rises by one.
        packer.Actions.Add(action);
        packer.Priority = priority;
        packer.Retain();

        return packer;
    }

    /// <summary>
    /// Returns the loaded packer, or else a waiting or in-flight one, or null when the name is
    /// unknown.
    /// </summary>
    private PackerBase GetPacker(int code)
    {
        PackerBase packer;
        if (mLoadeds.ContainsKey(code))
        {
            packer = mLoadeds[code];
        }
        else
        {
            PackerState state = GetLoadingPackerState(code, out packer);
        }

        return packer;
    }

    private void LoadAsync(string name, ActionHandlerBase action, LoadAssetType assetType, LoadPriority priority)
    {
        // Prefixing with an empty string turns a null name into an empty one, so null and empty
        // names are both rejected with a warning.
        if ((""+name).Length <= 0)
        {
            FLogger.LogWarning("视图加载一个空名称的资源");
            return;
        }

        var packer = StartLoad(name, action, assetType, priority);
    }

    //-- Load的加载资源不受UI视图的影响而销毁，任何生成的资产都是可以加入到优先级执行队列
    public void LoadAsync<T>(string name, Callback<T> callback, LoadPriority priority = LoadPriority.None) where T : UnityEngine.Object
    {
        ActionHandlerBase action = ActionList.Get<T>(callback);
        LoadAsync(name, action, LoadAssetType.Normal, priority);
    }

    public void LoadAsync<T,U1>(string name, Callback<T, U1> callback, U1 userData, LoadPriority priority = LoadPriority.None) where T : UnityEngine.Object
    { 
        ActionHandlerBase action = ActionList.Get<T,U1>(callback, userData);
        LoadAsync(name, action, LoadAssetType.Normal, priority);
    }

    public void LoadAsync<T,U1,U2>(string name, Callback<T, U1, U2> callback, U1 userData1,U2 userData2, LoadPriority priority = LoadPriority.None) where T : UnityEngine.Object
    {
        ActionHandlerBase action = ActionList.Get<T,U1,U2>(callback, userData1,userData2);
        LoadAsync(name, action, LoadAssetType.Normal, priority);
    }

    /// <summary>
    /// Does not change the reference count. A loaded asset loses its pending creation and all its
    /// handlers. An in-flight load is dropped and counted toward batch unloading, and its completed
    /// result is never picked up. A waiting load is removed before it ever starts.
    /// </summary>
    public void UnLoad(string name)
    {
        int code = name.GetHashCode();

        if (mLoadeds.ContainsKey(code))
        {
            PackerBase packer;
            PackerState state = GetCreatePackerState(code, out packer);
            if (state == PackerState.CreateProcess)
            {
                mNowCreatePacker = null;
            }
            else if (state == PackerState.InCreateList)
            { 
                mWatingCreate.Remove(packer);
            }
            // Reassigned because GetCreatePackerState leaves packer null when the packer was not
            // in creation.
            packer = mLoadeds[code];
            packer.Actions.Remove();
            Remove(packer);
        }
        else if (mLoadingList.ContainsKey(code))
        {
            mLoadingList.Remove(code);
            mWatingDestroyCount++;
        }
        else if (mLoadWatings.ContainsKey(code)) 
        { 
            mLoadWatings.Remove(code);
        }
    }

    /// <summary>
    /// Undoes one request's Retain without touching its handler.
    /// </summary>
    public void Release(string name)
    {
        int code = name.GetHashCode();

        PackerBase packer = GetPacker(code);
        if (packer != null)
        {
            packer.Release();
        }
    }

    /// <summary>
    /// Removes the first handler matching this callback's hash, then releases one reference.
    /// </summary>
    public void Release<T>(string name,Callback<T> callback) where T : UnityEngine.Object
    {
        int code = name.GetHashCode();

        PackerBase packer = GetPacker(code);
        if (packer != null)
        {
            packer.Actions.Remove<T>(callback);
            packer.Release();
        }

    }

    public void Release<T,U1>(string name, Callback<T, U1> callback,U1 userData)
    {
        int code = name.GetHashCode();

        PackerBase packer = GetPacker(code);
        if (packer != null)
        {
            packer.Actions.Remove<T, U1>(callback,userData);
            packer.Release();
        }
    }

    public void Release<T,U1,U2>(string name, Callback<T, U1, U2> callback, U1 userData1,U2 userData2)
    {
        int code = name.GetHashCode();

        PackerBase packer = GetPacker(code);
        if (packer != null)
        {
            packer.Actions.Remove<T,U1,U2>(callback,userData1,userData2);
            packer.Release();
        }
    }

    //------------------------------------------------------------Texture优先的读取---------------------------------------//

    public void LoadTextureAsync(string name, Callback<Texture2D> handle, LoadPriority priority = LoadPriority.None) 
    {
        ActionHandlerBase action = ActionList.Get<Texture2D>(handle);
        LoadAsync(name, action, LoadAssetType.Other, priority);
    }

    public void LoadTextureAsync<U1>(string name, Callback<Texture2D,U1> handle, U1 userData1, LoadPriority priority = LoadPriority.None)
    {
        ActionHandlerBase action = ActionList.Get<Texture2D,U1>(handle, userData1);
        LoadAsync(name, action, LoadAssetType.Other, priority);
    }

    public void LoadTextureAsync<U1,U2>(string name, Callback<Texture2D, U1, U2> handle, U1 userData1,U2 userData2, LoadPriority priority = LoadPriority.None)
    {
        ActionHandlerBase action = ActionList.Get<Texture2D, U1, U2>(handle, userData1,userData2);
        LoadAsync(name, action, LoadAssetType.Other, priority);
    }

    //-----------------------------------------Text文本加载---------------------------------------------------//
    public void LoadTextAsync(string name, Callback<TextAsset> handle, LoadPriority priority = LoadPriority.None)
    {
        ActionHandlerBase action = ActionList.Get<TextAsset>(handle);
        LoadAsync(name, action, LoadAssetType.Other, priority);
    }

    //----------------------------------------------------Scene加载----------------------------------------//

    public void LoadSceneAsync(string name, Callback<UnityEngine.Object> handle)
    { 
        ActionHandlerBase action = ActionList.Get<UnityEngine.Object>(handle);
        LoadAsync(name, action, LoadAssetType.Scene, LoadPriority.AA);
    }

}
