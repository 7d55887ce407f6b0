/*
 * Static pass-throughs from game code and UI to the SDK singleton for login, logout, payment,
 * exit, analytics events, server list, price queries and image sharing. Each method makes one SDK
 * call and adds no state or checks. The lifecycle methods are empty, and the static members work
 * without an instance in the scene.
 */
using UnityEngine;
using Selrifen.SelrifenSDK;

public class StatisticsSelriFen : MonoBehaviour
{
    void Awake()
    {
    }

    void Start()
    {

    }
    /// <summary>
    /// 手机登录
    /// </summary>
    public static void LoginOnClick()
    {
        SelrifenSDK.Instance.DoLogin();
    }

    public static void LogoutOnClick()
    {
        SelrifenSDK.Instance.DoLogout();
    }

    /// <summary>
    /// 付费
    /// </summary>
    public static void PayOnClick(float 商品价格, string 描述, string item_id, string 商品名, int 角色等级)
    {
        // The first SDK argument is always 0 from here; the caller's values follow in the same
        // order.
        SelrifenSDK.Instance.DoPay(0, 商品价格, 描述, item_id, 商品名, 角色等级);
    }
    public static void PaySuccess(string revenue, string content_type, string content_id, string currency)
    {
        SelrifenSDK.Instance.PaySuccess(revenue, content_type, content_id, currency);
    }

    public static void ExitOnClick()
    {
        SelrifenSDK.Instance.DoExitGame();
    }

    //创建角色
    public static void CreatRoleEventOnClick()
    {
        SelrifenSDK.Instance.EventCreatRole();
    }
    //登录
    public static void LoginEventOnClick()
    {
        SelrifenSDK.Instance.EventLogin();
    }
    //角色等级提升
    public static void RoleLevelUpEventOnClick(GameObject ob)
    {
        // ob is not read, here or in Server_RoleEventOnClick, so passing null gives the same call.
        SelrifenSDK.Instance.EventLevelUp();
    }
    //角色区服信息
    public static void Server_RoleEventOnClick(GameObject ob)
    {
        SelrifenSDK.Instance.EventServerInfo();
    }
    /// <summary>
    /// 打开支付页面回调
    /// </summary>
    public static void OpenFace(string face)
    {
        SelrifenSDK.Instance.OpenPayFace(face);
    }
    /// <summary>
    /// 完成教学关卡
    /// </summary>
    public static void 完成教学关卡()
    {
        SelrifenSDK.Instance.Complete_tutorial();
    }
    /// <summary>
    /// 打开图文说明界面
    /// </summary>
    public static void PVELevel(int level)
    {
        SelrifenSDK.Instance.PVELevel(level);
    }
    /// <summary>
    /// 打开新手礼包页面
    /// </summary>
    public static void Newbiespack()
    {
        SelrifenSDK.Instance.Newbiespack();
    }
    /// <summary>
    /// 打开启程礼包界面
    /// </summary>
    public static void Advancedpack()
    {
        SelrifenSDK.Instance.Advancedpack();
    }
    /// <summary>
    /// 获取商品价格
    /// </summary>
    public static void 获取商品价格()
    {
        SelrifenSDK.Instance.GetProductPrice();
    }

    public static void 分享至FB(string path)
    {
        // Passes the fixed platform key facebook and the key name imagePath, with the caller's
        // file path as its value.
        SelrifenSDK.Instance.ShareImage("facebook", "imagePath", path);
    }
    public static void GetServerList()
    {
        SelrifenSDK.Instance.GetServerList();
    }
    //进入主界面
    public static void GoGameMain()
    {
        // Reads the account, the player name, 金钱 as text and the local time in the device's
        // default format at call time, so Player data must already be loaded.
        SelrifenSDK.Instance.GoGameMain(ClientSetting.Account, Player.名称, Player.玩家数据.金钱.ToString(), System.DateTime.Now.ToString());
    }

    public static void LogMark(GameInfoCollect type, string str = null)
    {
        // When str is omitted, null is passed on to the SDK unchanged.
        SelrifenSDK.Instance.LogMark(type, str);
    }
}
