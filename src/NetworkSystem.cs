/*
 * Creates a persistent object that shows a canvas while a logged-in session is disconnected, and
 * hides it on connect or logout. Start registers the reconnect-handshake handler with Network, so
 * handshake replies are handled only after this object has started. It then loads the Loading
 * scene asynchronously.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using FistNet;


public class NetworkSystem : MonoBehaviour
{

    public Canvas canvas;
    public IPaddress[] ServerIP;
    public static NetworkSystem me;

    public string 渠道名;            //在unity菜单里的二线渠道-选择生成对应客户端
    public string 客户端所属区域;    //后台加数据使用
    public string 文件更新下载地址;    //更新apk使用

    void Awake()
    {
        me = this;
    }

    // Use this for initialization
    void Start()
    {
        DontDestroyOnLoad(gameObject);

        FOTEventDispatch.RegisterEvent(EventType.OnDisconnect, OnDisconnect);
        FOTEventDispatch.RegisterEvent(EventType.OnConnect, OnConnect);
        FOTEventDispatch.RegisterEvent(EventType.LoginOut, OnConnect);
        Network.注册消息(MsgType.S2C_重连握手, Network.处理重连握手结果);
        GL.Clear(false, true, Color.black);

        //异步加载场景 显示一个loading界面
        SceneManager.LoadSceneAsync("Loading");

    }

    private void OnDisconnect(object ob)
    {
        Debug.Log("断开连接");
        if (!Network.Instance.isLogin)
            return;

        canvas.gameObject.SetActive(true);
    }

    private void OnConnect(object ob)
    {
        canvas.gameObject.SetActive(false);
    }
}
