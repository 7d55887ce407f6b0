/*
 * Sets the frame rate and screen sleep on initialization, registers the handler for the server's
 * 账号注销结果 message, and disconnects on uninitialization. The handler disconnects and shows a message
 * box whose Ok leads to 返回标题画面.
 */
using FistNet;
using ProtoBuf;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Daemon
/// </summary>
public class DaemonSystem : Singleton<DaemonSystem>
{
    void Start()
    {
    }
    protected override void OnInitialize()
    {
        Application.targetFrameRate = 30;//设置游戏帧率
        // -1 is the value of SleepTimeout.NeverSleep.
        Screen.sleepTimeout = -1;//设置游戏在无操作时不会进入休眠状态
        Network.注册消息(MsgType.S2C_账号注销结果, 消息处理_账号注销结果);
    }

    /// <summary>
    /// Called when [uninitialize].
    /// </summary>
    protected override void OnUninitialize()
    {
        Network.Instance.断开连接();
    }


    /// <summary>
    /// Quits the application
    /// </summary>
    void QuitApp()
    {
        Application.Quit();
    }

    /// <summary>
    /// Cancels the quit.
    /// </summary>
    void CancelQuit()
    {
    }

    //==============================================================网络协议相关=================================================== 
    public void 消息处理_账号注销结果(MemoryStream ms)
    {
        // The payload is a single protobuf int cast to the enum; any value without its own branch
        // shows its ToString, which is a bare number if undefined.
        账号注销结果 type = (账号注销结果)Serializer.Deserialize<int>(ms);
        Network.Instance.断开连接();
        Network.Instance.isLogin = false;
        if (type == 账号注销结果.账号其他地方登录)
        {
            MessageBox.ShowMessage("提示", "您的账号已在其他设备上登录", MessageBoxButtonChoice.Ok, 返回标题画面);
        }
        else if (type == 账号注销结果.账号被封禁)
        {
            MessageBox.ShowMessage("提示", "您的账号因违规已被封禁，请联系客服人员", MessageBoxButtonChoice.Ok, 返回标题画面);
        }
        else if (type == 账号注销结果.系统关闭)
        {
            MessageBox.ShowMessage("提示", "游戏服务器已关闭", MessageBoxButtonChoice.Ok, 返回标题画面);
        }
        else if (type == 账号注销结果.客户端无心跳)
        {
            MessageBox.ShowMessage("提示", "长时间没有操作需重登录", MessageBoxButtonChoice.Ok, 返回标题画面);
        }
        else
        {
            MessageBox.ShowMessage("提示", type.ToString(), MessageBoxButtonChoice.Ok, 返回标题画面);
        }
    }

    public void 返回标题画面()
    {
        // Cleared here too, so calls from outside the handler also reset the flag; LoginOut
        // listeners run synchronously before the Title scene loads.
        Network.Instance.isLogin = false;
        FOTEventDispatch.BroardcastEvent(EventType.LoginOut);
        SceneManager.LoadScene("Title");
        KTPlayManager.LogOut();
    }
}
