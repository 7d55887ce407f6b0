/*
 * Reports progress for a resource load that may involve a byte download followed by a Unity
 * AsyncOperation. Setting either AutoEnterScene or AsyncOperation copies the flag onto the
 * operation, so the two can be assigned in either order.
 */
using UnityEngine;

/// <summary>
/// 资源异步加载进度及Operation
/// </summary>
public class ResourceAsyncOperation 
{
    public int fullSize;//所有字节大小
    public int loadedSize;//已加载字节大小
    public bool completed = false;

    private bool autoEnterScene = true;
    /// <summary>
    /// 是否自动激活AsyncOperation
    /// </summary>
    
    public bool AutoEnterScene
    {
        get { return autoEnterScene; }
        set 
        { 
            autoEnterScene = value;
            if (AsyncOperation != null)
                AsyncOperation.allowSceneActivation = autoEnterScene;
        }
    }

    private AsyncOperation asyncOperation;
    /// <summary>
    /// Unity异步加载相关类
    /// </summary>
    public AsyncOperation AsyncOperation
    {
        get { return asyncOperation; }
        set 
        { 
            asyncOperation = value;
            if(asyncOperation != null)
                asyncOperation.allowSceneActivation = autoEnterScene;
        }
    }
    /// <summary>
    /// 资源下载及异步加载进度
    /// </summary>
    public float Prograss
    {
        get 
        {
            if (completed)
                return 1;

            if (ResourcesMgr.Instance.isUseAssetBundle)
            {
                if (loadedSize == 0)
                    return 0;

                // With bundles, the download counts for 80% and the Unity operation for 20%, and a
                // missing operation counts as finished. For example, 500 of 1000 bytes with
                // operation progress 0.5 gives 0.8*0.5 + 0.2*0.5 = 0.5. fullSize must be nonzero
                // once loadedSize is.
                var downPrograss = loadedSize / (float)fullSize;
                var unityPrograss = (AsyncOperation != null) ? AsyncOperation.progress : 1;
                return 0.8f * downPrograss + 0.2f * unityPrograss;
            }
            else
            {
                return (AsyncOperation != null) ? AsyncOperation.progress : 0;
            }
        }
    }
}
