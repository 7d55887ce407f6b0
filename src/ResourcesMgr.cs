/// <summary>
/// Asset-bundle switch read by ResourceAsyncOperation; this build loads from Resources.
/// </summary>
public class ResourcesMgr
{
    public static readonly ResourcesMgr Instance = new ResourcesMgr();
    public bool isUseAssetBundle = false;
}
