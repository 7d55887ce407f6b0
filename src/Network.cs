/*
 * Owns the single game-server connection. It opens a TCP socket, trying serverIP and then
 * serverIPv6, sends a reconnect handshake, and routes each received message either to the handlers
 * registered for its type or onto a locked queue that battle code drains through RecvBattleMsg.
 * Update must run every frame: it watches network reachability and link state, starts reconnects,
 * times them out, and otherwise dispatches one pending message. Reconnect progress lives in fields
 * shared by Update, 开始连接 and 处理重连握手结果. Failures end in a message box whose OK button calls
 * ReLogin.
 */
using UnityEngine;
using FistNet;
using System.Collections.Generic;
using System;
using System.Net;
using System.Net.Sockets;
using ProtoBuf;
using UnityEngine.SceneManagement;
using System.IO;

public class Network
{
    /// <summary>
    /// Before each handler is called, the stream's Position is reset to 0, so every handler can
    /// read the body from the start.
    /// </summary>
    public delegate void DelegateMsg(MemoryStream data);

    /// 服务器ip地址
    public static IPAddress serverIP = null;
    public static string serverStatu;

    /// <summary>
    /// Tried only after connecting to serverIP throws; when it is null, no second connection
    /// attempt is made.
    /// </summary>
    internal static IPAddress serverIPv6;
    /// 服务器端口
    public static int serverPort = 21717;


    //库消息处理列表
    private static Dictionary<MsgType, DelegateMsg> dictMsgHandlers = new Dictionary<MsgType, DelegateMsg>();
    /// <summary>
    /// Null when there is no connection. 开始连接 disconnects and replaces it, and several Update
    /// branches disconnect it and set it to null.
    /// </summary>
    LinkInClient gslink = null;
    static MemoryStream ms = new MemoryStream();
    /// <summary>
    /// Holds messages whose type has no registered handler. Every access happens under a lock on
    /// the queue itself.
    /// </summary>
    private static Queue<RecMsg> queueBattleMsg = new Queue<RecMsg>();
    private static Network _Instance = null;
    //是否是重连
    public bool isLogin = false;
    /// <summary>
    /// While true, frames where the link reports not connected and no message arrives count Notime
    /// down; at zero the session is ended as "server closed".
    /// </summary>
    public bool LoginState = false;
    /// <summary>
    /// Session token sent in the reconnect handshake.
    /// </summary>
    public string strToken = string.Empty;

    /// <summary>
    /// Seconds left to wait for reachability to return. It is set to 15 when connectivity drops
    /// outside battle; a negative value means no wait is in progress.
    /// </summary>
    private float 无网络等待时间;
    /// <summary>
    /// Set whenever a reconnect and handshake start, and cleared when 处理重连握手结果 runs or when Update
    /// gives up.
    /// </summary>
    private bool 重连中;
    /// <summary>
    /// Reset to 0 whenever a reconnect starts; Update abandons the reconnect once this exceeds 7.
    /// </summary>
    private float 重连时间;
    /// <summary>
    /// Last observed reachability; Update acts only when the current value differs from it.
    /// </summary>
    NetworkReachability oldNetworkReachability = Application.internetReachability;
    /// <summary>
    /// Reset to 5 after it expires, so each later countdown starts from the full 5 seconds.
    /// </summary>
    private float Notime = 5f;//登录超时时间5秒
    /// <summary>
    /// Set when connectivity is lost during battle. The next Update that finds the player still in
    /// battle drops the link and prompts to log in again.
    /// </summary>
    private bool isBattleBreak = false;


    /// <summary>
    /// Does nothing when there is no link or it already reports disconnected. The gslink field is
    /// left set.
    /// </summary>
    public void 断开连接()
    {
        if (gslink != null && gslink.已连接)
        {
            gslink.断开("手动断开");
        }
    }


    /// <summary>
    /// Clears queued battle messages first, so nothing from the old connection is read after
    /// reconnecting. A SocketException (only the IPv6 attempt can raise one here) leaves gslink
    /// null, clears isLogin and broadcasts ConnectError. Other exceptions are only logged and
    /// recorded.
    /// </summary>
    public void 开始连接()
    {
        try
        {
            ClearBattleMsg();
            //改建一个新的套接字
            if (gslink != null)
            {
                gslink.断开("重连断开老连接");
                gslink = null;
            }

            Socket socket = CreatSocket();
            gslink = new LinkInClient(socket, false);

            //开始数据接收器
            gslink.StartReceive();
            // Broadcast only after the receiver has started; NetworkSystem hides its disconnect
            // canvas on this event.
            FOTEventDispatch.BroardcastEvent(EventType.OnConnect);
            MessageTipControl.Instance.EndLoading();
        }
        catch (SocketException socketEx)
        {
            gslink = null;
            Network.Instance.isLogin = false;
            Debug.Log(socketEx.SocketErrorCode);
            FOTEventDispatch.BroardcastEvent(EventType.ConnectError);
            StatisticsSelriFen.LogMark(GameInfoCollect.ConnectGSFail, socketEx.SocketErrorCode.ToString());
        }
        catch (System.Exception ex)
        {
            Debug.LogError(ex);
            StatisticsSelriFen.LogMark(GameInfoCollect.ConnectGSFail, ex.ToString());
        }
    }

    /// <summary>
    /// Any exception from the serverIP attempt is swallowed and the IPv6 address is tried next. A
    /// failure there hides the loading tip and rethrows to 开始连接.
    /// </summary>
    public static Socket CreatSocket()
    {
        //创建一个ipv4的socket
        Socket socket = new Socket(Network.serverIP.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
        try
        {
            socket.Connect(Network.serverIP, Network.serverPort);
            return socket;
        }
        catch (System.Exception e)
        {
            Debug.Log("使用IPV6连接...");
            socket.Close();
        }
        //创建一个Ipv6的socket
        try
        {
            Debug.Log("link=" + serverIPv6);
            if (serverIPv6 != null)
            {
                socket = new Socket(serverIPv6.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
                socket.Connect(serverIPv6, Network.serverPort);
            }
            else
            {
                throw new SocketException((int)SocketError.NotConnected);
            }
            return socket;
        }
        catch (System.Exception exception)
        {
            socket.Close();
            MessageTipControl.Instance.EndLoading();
            throw exception;
        }
    }

    /// <summary>
    /// Replaces rather than combines: registering A and then B for one type leaves only B.
    /// </summary>
    public static void 注册消息(MsgType msgType, Network.DelegateMsg delegateMsg)
    {
        if (dictMsgHandlers.ContainsKey(msgType))
        {
            dictMsgHandlers.Remove(msgType);
        }

        dictMsgHandlers.Add(msgType, delegateMsg);
    }

    /// <summary>
    /// Removes every handler for the type, so later messages of that type go to the battle queue.
    /// </summary>
    public static void 注销消息(MsgType msgType)
    {
        if (dictMsgHandlers.ContainsKey(msgType))
        {
            dictMsgHandlers.Remove(msgType);
        }
    }
    /// <summary>
    /// Removes only the given delegate. If it was the last one, the entry remains with a null
    /// value, and ProcessMessage then discards messages of that type instead of queuing them.
    /// </summary>
    public static void 注销消息(MsgType msgType, Network.DelegateMsg delegateMsg)
    {
        if (!dictMsgHandlers.ContainsKey(msgType))
            return;

        dictMsgHandlers[msgType] = (Network.DelegateMsg)Delegate.Remove(dictMsgHandlers[msgType], delegateMsg);
    }
    /// <summary>
    /// Created lazily on first access and never replaced afterwards.
    /// </summary>
    public static Network Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = new Network();
            }
            return _Instance;
        }
    }
    public LinkInClient GSLink
    {
        get { return gslink; }
    }

    /// <summary>
    /// Needs a live gslink, so every caller runs it right after 开始连接. The reply arrives as S2C_重连握手
    /// and goes to 处理重连握手结果 once NetworkSystem has registered that handler.
    /// </summary>
    public void 发送握手消息()
    {
        消息_重连握手数据 全局变化 = new 消息_重连握手数据();
        全局变化.会话令牌 = strToken;
        全局变化.账号 = (string)Player.登录账号;
        全局变化.游戏大版本号 = Global.游戏大版本号;
        全局变化.游戏中版本号 = Global.游戏中版本号;
        全局变化.游戏小版本号 = GameDatas.clientGameData.配置版本号;
        全局变化.安卓id = ClientSetting.AndroidId;

        if (gslink == null)
        {
            return;
        }
        gslink.SendMsg<消息_重连握手数据>(MsgType.C2S_重连握手, 全局变化);
    }

    /// <summary>
    /// Clears 重连中 whatever the outcome. On success with data, it loads the player and enters
    /// GameMain only when isLogin is false, so a reconnect within a session stays in the current
    /// scene. Success without data waits for the OK button before calling ReLogin. A new player is
    /// sent to CreatePlayer. Maintenance and other results show a message and call ReLogin at once.
    /// </summary>
    internal static void 处理重连握手结果(MemoryStream data)
    {
        MessageTipControl.Instance.EndLoading();
        GS登录结果 createPlayerResult = ProtoBuf.Serializer.Deserialize<GS登录结果>(data);

        Instance.重连中 = false;
        //登陆结果
        账号登录结果 result = createPlayerResult.结果;
        if (result == 账号登录结果.成功)
        {
            if (createPlayerResult.数据 == null)
            {
                Debug.LogError("接受玩家数据为空");
                Instance.断开连接();
                MessageBox.ShowMessage("提示", "您已断开连接，请重新登录", MessageBoxButtonChoice.Ok, new UnityEngine.Events.UnityAction(() =>
                {
                    Instance.ReLogin();
                }));
                return;
            }

            Player.名称 = createPlayerResult.玩家名称;
            Player.载入数据(createPlayerResult.数据);
            FOTEventDispatch.BroardcastEvent(EventType.握手完毕);
            Debug.LogError (" 处理重连握手结果  " + !Instance.isLogin);
            //战斗中已登陆
            if (!Instance.isLogin)
            {
                SceneManager.LoadScene("GameMain");
            }
            return;
        }
        else if (result == 账号登录结果.新玩家)
        {
            SceneManager.LoadScene("CreatePlayer");
            return;
        }
        else if (result == 账号登录结果.服务器未开放)
        {
            MessageBox.ShowMessage("提示", "服务器维护中", MessageBoxButtonChoice.Ok);
        }
        else
        {
            MessageBox.ShowMessage("提示", "重连错误", MessageBoxButtonChoice.Ok);
        }
        Instance.断开连接();
        Instance.ReLogin();
    }

    //更新消息
    public void Update()
    {
        // The logged-in branch checks, in order: reconnect timeout, waiting for reachability, a
        // battle-time break, a reachability change, and a dropped link. Each case that acts
        // returns early, which skips message dispatch for that frame.
        if (isLogin)
        {
            if (重连中)
            {
                重连时间 += Time.deltaTime;
                // Gives up when the link is gone, reports not connected, or 重连时间 exceeds 7.
                // Clearing isLogin sends later frames to the logged-out branch.
                if (gslink == null || !gslink.已连接 || 重连时间 > 7)
                {
                    if (gslink != null)
                    {
                        gslink.断开("无网络");
                        gslink = null;
                    }
                    重连中 = false;
                    MessageTipControl.Instance.EndLoading();
                    MessageBox.ShowMessage("提示", LanguageTool.GetTextByKey("无法连接网络"), MessageBoxButtonChoice.Ok, new UnityEngine.Events.UnityAction(ReLogin));
                    isLogin = false;
                    return;
                }
            }
            // While waiting, reachability coming back starts a reconnect at once. Otherwise the
            // wait counts down by frame time (15 seconds is about 900 frames at 60 fps), and
            // dropping below zero ends the session.
            if (无网络等待时间 > 0)
            {
                if (Application.internetReachability != NetworkReachability.NotReachable)
                {
                    oldNetworkReachability = Application.internetReachability;
                    开始连接();
                    发送握手消息();
                    无网络等待时间 = -1f;
                    重连中 = true;
                    重连时间 = 0f;
                    return;
                }
                无网络等待时间 -= Time.deltaTime;
                if (无网络等待时间 < 0)
                {
                    MessageTipControl.Instance.EndLoading();
                    if (gslink != null)
                    {
                        gslink.断开("无网络");
                        gslink = null;
                    }
                    MessageBox.ShowMessage("提示", LanguageTool.GetTextByKey("无法连接网络"), MessageBoxButtonChoice.Ok, new UnityEngine.Events.UnityAction(ReLogin));
                    isLogin = false;
                    return;
                }
            }
            // Acts only while Player.是否在战斗中 is true.
            if (isBattleBreak )
            {
                if (Player.是否在战斗中)
                {
                    MessageTipControl.Instance.EndLoading();
                    if (gslink != null)
                    {
                        gslink.断开("无网络");
                        gslink = null;
                    }
                    MessageBox.ShowMessage("提示", LanguageTool.GetTextByKey("无法连接网络"), MessageBoxButtonChoice.Ok, new UnityEngine.Events.UnityAction(ReLogin));
                    isLogin = false;
                    isBattleBreak = false;
                    return;
                }
            }
            // Losing reachability starts the 15 second wait outside battle or marks a battle break
            // during one. Switching to another reachable type reconnects immediately.
            if (Application.internetReachability != oldNetworkReachability)
            {
                oldNetworkReachability = Application.internetReachability;

                // Outside battle, OnDisconnect makes NetworkSystem show its canvas.
                if (!Player.是否在战斗中)
                {
                    FOTEventDispatch.BroardcastEvent(EventType.OnDisconnect);
                }

                Debug.Log("网络环境发生变化");
                if (oldNetworkReachability == NetworkReachability.NotReachable)
                {
                    if (!Player.是否在战斗中)
                    {
                        无网络等待时间 = 15f;
                    }
                    else
                    {
                        isBattleBreak = true;
                    }
                }
                else
                {
                    重连中 = true;
                    重连时间 = 0f;
                    开始连接();
                    发送握手消息();
                }
                return;
            }

            // A message found here is dispatched directly. With none, LoginState drives the Notime
            // countdown, and a reconnect starts unless one is already running.
            if (gslink != null && (!gslink.已连接))
            {
                //拿出游戏主协议
                RecMsg recMsg = gslink.RecMsg();
                if (recMsg != null)
                {
                    ProcessMessage(recMsg);
                }
                else
                {
                    if (LoginState)
                    {
                        // Decreases only on frames that reach this branch, so it takes about 300
                        // frames at 60 fps before the server is reported closed.
                        Notime -= Time.deltaTime;
                        if (Notime <= 0)
                        {
                            gslink.断开("服务器关闭");
                            gslink = null;
                            isLogin = false;
                            重连中 = false;
                            MessageTipControl.Instance.EndLoading();
                            MessageBox.ShowMessage("提示", LanguageTool.GetTextByKey("服务器关闭"), MessageBoxButtonChoice.Ok, new UnityEngine.Events.UnityAction(ReLogin));
                            Notime = 5f;
                            return;
                        }
                    }
                    if (!重连中)
                    {
                        重连中 = true;
                        重连时间 = 0f;
                        MessageTipControl.Instance.BeginLoading();
                        开始连接();
                        发送握手消息();
                    }
                }
                return;
            }
        }
        else
        {
            //登录页判断网络
            if (Application.internetReachability != oldNetworkReachability && Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
            {
                // Only a change to a local-area connection reaches here; changes to other
                // reachability values are not recorded while logged out.
                oldNetworkReachability = Application.internetReachability;

                if (!Player.是否在战斗中)
                {
                    FOTEventDispatch.BroardcastEvent(EventType.OnDisconnect);
                }

                Debug.Log("网络环境发生变化");
                if (oldNetworkReachability == NetworkReachability.NotReachable)
                {
                    if (!Player.是否在战斗中)
                    {
                        无网络等待时间 = 15f;
                    }
                    else
                    {
                        isBattleBreak = true;
                    }
                }
                else
                {
                    重连中 = true;
                    重连时间 = 0f;
                    开始连接();
                    发送握手消息();
                }
                return;
            }

            // Uses the same 5 second Notime countdown as the logged-in branch, but without
            // attempting a reconnect.
            if (gslink != null && !gslink.已连接 && LoginState)
            {
                Notime -= Time.deltaTime;
                if (Notime <= 0)
                {
                    gslink.断开("服务器关闭");
                    gslink = null;
                    isLogin = false;
                    重连中 = false;
                    MessageTipControl.Instance.EndLoading();
                    MessageBox.ShowMessage("提示", LanguageTool.GetTextByKey("服务器关闭"), MessageBoxButtonChoice.Ok, new UnityEngine.Events.UnityAction(ReLogin));
                    Notime = 5f;
                }
            }
        }
        // Reached only when no branch above returned, and dispatches at most one message per
        // frame.
        ProcessMessage();
    }


    /// <summary>
    /// Takes one message from the link and calls each delegate registered for its type. Messages
    /// whose type has no entry go to the battle queue.
    /// </summary>
    public void ProcessMessage()
    {
        if (gslink == null)
        {
            return;
        }
        //拿出游戏主协议
        RecMsg recMsg = gslink.RecMsg();
        if (recMsg == null)
            return;
        MsgType msgType = (MsgType)recMsg.type;
        MemoryStream msg = recMsg.ms;
        if (dictMsgHandlers.ContainsKey(msgType))
        {
            if (dictMsgHandlers[msgType] == null)
            {
                return;
            }
            foreach (DelegateMsg item in dictMsgHandlers[msgType].GetInvocationList())
            {
                //当委托对象已经不存在,主动移除掉这个委托
                if (item.Target != null && item.Target.Equals(null))
                {
                    // Target.Equals(null) is true for a destroyed UnityEngine.Object whose managed
                    // wrapper still exists, which a plain null check would miss.
                    dictMsgHandlers[msgType] = (DelegateMsg)Delegate.Remove(dictMsgHandlers[msgType], item);
                    continue;
                }
                // GetInvocationList returns a snapshot, so removing a delegate from the dictionary
                // does not change this loop.
                msg.Position = 0;
                item(msg);
            }
        }
        else
        {
            lock (queueBattleMsg)
            {
                queueBattleMsg.Enqueue(recMsg);
            }
        }
    }

    /// <summary>
    /// Same dispatch as the parameterless overload, for a message already taken from the link. It
    /// still does nothing when gslink is null.
    /// </summary>
    public void ProcessMessage(RecMsg msg)
    {
        if (gslink == null)
        {
            return;
        }

        MsgType msgType = (MsgType)msg.type;
        MemoryStream ms = msg.ms;
        if (dictMsgHandlers.ContainsKey(msgType))
        {
            if (dictMsgHandlers[msgType] == null)
            {
                return;
            }
            foreach (DelegateMsg item in dictMsgHandlers[msgType].GetInvocationList())
            {
                //当委托对象已经不存在,主动移除掉这个委托
                if (item.Target != null && item.Target.Equals(null))
                {
                    dictMsgHandlers[msgType] = (DelegateMsg)Delegate.Remove(dictMsgHandlers[msgType], item);
                    continue;
                }
                ms.Position = 0;
                item(ms);
            }
        }
        else
        {
            lock (queueBattleMsg)
            {
                queueBattleMsg.Enqueue(msg);
            }
        }
    }



    /// <summary>
    /// Called at the start of 开始连接, so battle messages from an earlier connection are dropped.
    /// </summary>
    public static void ClearBattleMsg()
    {
        lock (queueBattleMsg)
        {
            queueBattleMsg.Clear();
        }
    }

    /// <summary>
    /// Returns null, with hasMsg false and msgType none, when the queue is empty. Otherwise it
    /// dequeues one message and rewinds its stream to 0 before returning it.
    /// </summary>
    public static MemoryStream RecvBattleMsg(out MsgType msgType, out bool hasMsg)
    {
        msgType = MsgType.none;
        hasMsg = false;
        lock (queueBattleMsg)
        {
            if (queueBattleMsg.Count < 1)
                return null;
            
            var msg = queueBattleMsg.Dequeue();
            msgType = (MsgType)msg.type;
            hasMsg = true;
            msg.ms.Position = 0;
            return msg.ms;
        }
    }


    /// <summary>
    /// Clears isLogin so Update stops handling reconnects. It then broadcasts LoginOut, which
    /// NetworkSystem handles like OnConnect by hiding its canvas, loads Title and logs out of the
    /// play manager.
    /// </summary>
    public void ReLogin()
    {
        Instance.isLogin = false;
        FOTEventDispatch.BroardcastEvent(EventType.LoginOut);
        SceneManager.LoadScene("Title");
        MessageTipControl.Instance.EndLoading();
        KTPlayManager.LogOut();
    }

    /// <summary>
    /// Does not set 重连中, so Update's 7 second give-up check never applies to this reconnect.
    /// </summary>
    public void 战斗重连()
    {
        开始连接();
        发送握手消息();
    }

    /// <summary>
    /// Opens the app's store page through Application.OpenURL.
    /// </summary>
    public void 前往下载版本()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.selrifen.fistoftruth");
    }
}
