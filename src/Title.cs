/*
 * Drives the title scene: it restores saved account settings, shows the notice panel, and handles
 * SDK sign-in, password recovery, registration and the game-server login. LoginSuccess or
 * LoginCancel records the sign-in outcome, and the token stored there is sent as the password by
 * 好玩登陆 once the connection is opened. Registration and password recovery each open their own
 * socket and poll it from a coroutine for roughly ten seconds. The main login reply arrives
 * through the handler registered in Start, 消息处理_账号登录结果, which picks the next scene or an error
 * dialog. Update pumps Network.Instance every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using FistNet;
using System.Net.Sockets;
using System.Text;
using Selrifen.SelrifenSDK;
using System.IO;
using UnityEngine.SceneManagement;
using System.Net;
using System.Collections.Generic;
using System;
using ProtoBuf;

public class Title : MonoBehaviour
{

    #region 界面控件

    public Text textVersion;
    public Text textPrompt;

    #endregion

    #region 接口

    /// <summary>
    /// Reads straight through to NetworkSystem.me's server array and keeps no copy of its own.
    /// </summary>
    public FistNet.IPaddress[] ServerIP
    {
        get
        { 
            return NetworkSystem.me.ServerIP;
        }
    }
    private string ip = string.Empty;
    IEnumerator showPingTime()
    {
        // Pings the address held in ip and logs the ping's state one second later, whether or not
        // it has finished.
        Ping p = new Ping(ip);
        yield return new WaitForSeconds(1.0f);
        Debug.Log(p.time + "   " + p.isDone + p.ip);
    }

    #endregion

    /// <summary>
    /// Set in Awake to the most recently awakened Title.
    /// </summary>
    public static Title Instance;

    #region 登陆相关
    
    public GameObject goLogin;
    public GameObject goLoginButtons;
    public InputField inputLoginAccount;
    public InputField inputLoginPassword;
    public Button btnRegister;

    #endregion

    #region 注册相关

    public GameObject goRegister;
    public GameObject goRegisterButtons;
    public InputField inputRegisterAccount;
    public InputField inputRegisterPassword;
    public InputField inputRegisterPassword2;
    public InputField inputRegisterEmail;

    #endregion

    #region 其他参数
    public Toggle toggleSavePassword;
    public Dropdown dropdownServers;

    #endregion

    #region 功能函数区

    void Awake()
    {
        Instance = this;
    }

    [HideInInspector]
    private readonly string[] sceneNames = new string[] { "PVP", "DeckManager", "PVE", "Achievement", "Shop", "Task", "Tournament", "RankList", "Replay" };

    #region 好玩登录界面交互

    public GameObject SelriFenObj;
    private ServerJsonObject[] mList;

    /// <summary>
    /// Only the first entry chooses the server. Its host is resolved, and its port, id, name and
    /// status go into Network and ClientSetting. The whole array is kept in mList. A null or empty
    /// list leaves the current settings untouched.
    /// </summary>
    public void RefreshServersList(ServerJsonObject[] list)
    {
        if (list != null && list.Length > 0)
        {
            mList = list;
            dropdownServers.gameObject.SetActive(false);
            IPAddress[] hostAddresses = Dns.GetHostAddresses(list[0].ip);
            // Takes the first address the DNS lookup returns.
            Network.serverIP = hostAddresses[0];
            Network.serverPort = int.Parse(list[0].port);
            ClientSetting.ServerId = int.Parse(list[0].serverId);
            ClientSetting.ServerName = list[0].serverName;
            Network.serverStatu = list[0].status;
            Debug.Log("刷新服务器列表");
        }
    }

    #region 语言

    public Image Logo_CN;
    public Image Logo_EN;

    #endregion

    #region 账号登录

    public GameObject LoadingObj;
    public GameObject LoginBtnObj;
    #endregion
    void Start()
    {
        LoginBtnObj.gameObject.SetActive(false);
        AudioTool.PlayBGM("主界面背景音乐");
        UITool.isReset = 重连情况枚举.None;
        // Always shows the fixed text "Ver 1.0.6".
        textVersion.text = string.Format("Ver {0}.{1}.{2}", 1, 0, 6);
        FOTEventDispatch.RegisterEvent(EventType.OnConnect, OnLoginConnect);
        // The error handler is static and OnDestroy does not remove it, so unregistering before
        // registering leaves a single registration when Start runs again.
        FOTEventDispatch.UnregisterEvent(EventType.ConnectError, OnLoginConnectError);
        FOTEventDispatch.RegisterEvent(EventType.ConnectError, OnLoginConnectError);
        Network.注册消息(MsgType.S2C_账号登录结果, 消息处理_账号登录结果);
        inputLoginAccount.text = PlayerPrefs.GetString("Account", string.Empty);
     
        // A stored 0 means "save password". DoLogin writes 0 when the toggle is on and 1 when it
        // is off, so on a first run with no key the default of 0 turns saving on and loads any
        // stored password.
        if (PlayerPrefs.GetInt("SavePassword", 0) == 0)
        {
            toggleSavePassword.isOn = true;
            inputLoginPassword.text = PlayerPrefs.GetString("Password", string.Empty);
        }
        else
        {
            toggleSavePassword.isOn = false;
        }

        // The SDK login panel is shown and the plain login buttons stay hidden. LoginBtnObj stays
        // off until LoginSuccess turns it on.
        StatisticsSelriFen.GetServerList();
        SelriFenObj.SetActive(true);
        goLoginButtons.SetActive(false);
        StatisticsSelriFen.LoginOnClick();
        LoginNoticeManager.Instance().showNoticeUI(transform);
    }

    void Update()
    {

        Network.Instance.Update();
    }

    void OnDestroy()
    {
        // Removes the connect handler and the login message handler. The connect-error handler is
        // left registered and is replaced the next time Start runs.
        FOTEventDispatch.UnregisterEvent(EventType.OnConnect, OnLoginConnect);
        Network.注销消息(MsgType.S2C_账号登录结果);
    }

    /// <summary>
    /// 服务器列表改变
    /// </summary>
    public void OnDropdownServersValueChanged()
    {
    }

    //显示注册
    public void ShowRegister()
    {
        goLogin.SetActive(false);
        goRegister.SetActive(true);
        goRegisterButtons.SetActive(true);
        textPrompt.gameObject.SetActive(false);

    }


    /// <summary>
    /// 密码找回
    /// </summary>
    #region 密码找回 UI
    public GameObject 密码找回UI;
    public InputField 密码找回账号输入, 密码找回验证码, 密码找回新密码, 密码找回新密码2;
    public Button 找回密码按钮;
    #endregion

    string myAccount, myToken;
    public GameObject 账号管理Obj;


    public void ShowPwFind()
    {
        goLogin.SetActive(false);
        textPrompt.gameObject.SetActive(false);
        密码找回UI.SetActive(true);
        密码找回账号输入.text = string.Empty;
        // The code field, both password fields and the submit button stay locked until the server
        // answers the code request.
        密码找回验证码.interactable = false;
        密码找回验证码.text = string.Empty;
        密码找回新密码.interactable = false;
        密码找回新密码.text = string.Empty;
        密码找回新密码2.interactable = false;
        密码找回新密码2.text = string.Empty;
        找回密码按钮.gameObject.SetActive(false);

    }

    public void 请求验证邮件()
    {
        string name = 密码找回账号输入.text;
        // GankTools returns a result code that is cast to 账号注册结果. Any nonzero value is an error
        // and is shown by its enum name.
        账号注册结果 checkres = (账号注册结果)GankTools.验证账号字符串(name);
        if (checkres != 0)
        {

            MessageBox.ShowMessage("错误", checkres.ToString(), MessageBoxButtonChoice.Ok, null, null);
            return;
        }
        MessageTipControl.Instance.BeginLoading();
        textPrompt.text = LanguageTool.GetTextByKey("正在连接...");

        textPrompt.gameObject.SetActive(true);
        // Each request opens its own socket and link. The waiting coroutine is responsible for
        // closing it.
        Socket sk = Network.CreatSocket();
        LinkInClient link = new LinkInClient(sk);
        link.StartReceive();
        link.SendMsg(MsgType.C2S_密码找回验证码, name);

        StartCoroutine(等待密找验证码结果(link));

    }
    private IEnumerator 等待密找验证码结果(LinkInClient link)
    {
        密保验证结果? res = null;
        // Seconds left before giving up. The loop subtracts Time.deltaTime once per frame while no
        // reply has arrived, so at 60 fps about 600 frames pass before the timeout.
        float det = 10f;
        while (det > 0)
        {
            RecMsg remsg = link.RecMsg();

            if (remsg != null)
            {
                textPrompt.gameObject.SetActive(false);
                MessageTipControl.Instance.EndLoading();
                // A non-null message is deserialized as the result, which ends the waiting on this
                // same frame.
                res = Serializer.Deserialize<密保验证结果>(remsg.ms);
            }
            if (res == null)
            {
                det -= Time.deltaTime;
            }
            else
            {
                // Any reply, whatever its value, unlocks the recovery fields and closes the link
                // before the message is chosen.
                密码找回验证码.interactable = true;
                密码找回新密码.interactable = true;
                密码找回新密码2.interactable = true;
                找回密码按钮.gameObject.SetActive(true);
                link.断开("无");

                if (res != null)
                {
                    switch (res.Value)
                    {
                        // 成功 and 已发送验证码 show the same sent-to-email message. Any other value is
                        // shown by its enum name.
                        case 密保验证结果.成功:
                            {
                                MessageBox.ShowMessage("请求验证码", "密码修改验证码已发送至你的注册邮箱，请查收并在10分钟内填写密码修改信息。", MessageBoxButtonChoice.Ok);
                                yield break;
                            }
                        case 密保验证结果.已发送验证码:
                            {
                                MessageBox.ShowMessage("请求验证码", "密码修改验证码已发送至你的注册邮箱，请查收并在10分钟内填写密码修改信息。", MessageBoxButtonChoice.Ok);
                                yield break;
                            }
                    }
                }
                MessageBox.ShowMessage("请求验证码", res.ToString(), MessageBoxButtonChoice.Ok);
                yield break;
            }
            yield return 0;
        }
        MessageBox.ShowMessage("请求验证码", "请求验证码超时", MessageBoxButtonChoice.Ok);
        textPrompt.gameObject.SetActive(false);
        // On timeout, the loading indicator and prompt are cleared and the link is closed.
        MessageTipControl.Instance.EndLoading();
        link.断开("无");
    }

    public void 修改密码()
    {
        //向服务器发送信息
        string name = 密码找回账号输入.text;
        账号注册结果 checkres = (账号注册结果)GankTools.验证账号字符串(name);
        if (checkres != 0)
        {

            MessageBox.ShowMessage("错误", checkres.ToString(), MessageBoxButtonChoice.Ok, null, null);
            return;
        }
        int verify = 0;
        // The code must parse as an int of at least 100000. For example, "012345" parses to 12345
        // and is rejected.
        if (!int.TryParse(密码找回验证码.text, out verify) || verify < 100000)
        {
            MessageBox.ShowMessage("错误", "验证码不正确", MessageBoxButtonChoice.Ok, null, null);
            return;
        }
        string newpw = 密码找回新密码.text;
        string newpw2 = 密码找回新密码2.text;

        // The new password must be 6 to 16 characters long, inclusive.
        if (string.IsNullOrEmpty(newpw) || newpw.Length > 16 || newpw.Length < 6)
        {
            MessageBox.ShowMessage("错误", "新密码格式错误", MessageBoxButtonChoice.Ok, null, null);
            return;
        }

        if (newpw != newpw2)
        {
            MessageBox.ShowMessage("错误", "两次输入密码不一致", MessageBoxButtonChoice.Ok, null, null);
            return;
        }
        消息_密码修改请求 request = new 消息_密码修改请求();
        request.新密码 = newpw;
        request.账号 = name;
        request.验证码 = verify;

        MessageTipControl.Instance.BeginLoading();
        textPrompt.text = LanguageTool.GetTextByKey("正在连接...");

        textPrompt.gameObject.SetActive(true);

        Socket sk = Network.CreatSocket();
        LinkInClient link = new LinkInClient(sk);
        link.StartReceive();

        link.SendMsg(MsgType.C2S_密码修改, request);

        StartCoroutine(等待密码修改结果(link));

    }
    private IEnumerator 等待密码修改结果(LinkInClient link)
    {

        // Overwrites the "connecting" prompt set just before the coroutine started.
        textPrompt.text = LanguageTool.GetTextByKey("等待反馈...");
        密码修改结果? res = null;
        float det = 10f;
        while (det > 0)
        {
            RecMsg remsg = link.RecMsg();
            if (remsg != null)
            {
                textPrompt.gameObject.SetActive(false);
                MessageTipControl.Instance.EndLoading();
                res = Serializer.Deserialize<密码修改结果>(remsg.ms);
            }
            if (res == null)
            {
                det -= Time.deltaTime;
            }
            else
            {
                if (res != null)
                {
                    switch (res.Value)
                    {
                        // Only 成功 returns to the login panel. Every other value is shown by its
                        // enum name. Each outcome, timeout included, closes the link.
                        case 密码修改结果.成功:
                            {

                                goLogin.SetActive(true);
                                密码找回UI.SetActive(false);
                                MessageBox.ShowMessage("提示", "密码修改成功", MessageBoxButtonChoice.Ok);
                                link.断开("无");
                                yield break;
                            }
                    }
                }
                MessageBox.ShowMessage("提示", res.ToString(), MessageBoxButtonChoice.Ok);
                link.断开("无");
                yield break;
            }
            yield return 0;
        }
        MessageBox.ShowMessage(LanguageTool.GetTextByKey("密码修改"), "等待密码修改超时", MessageBoxButtonChoice.Ok);
        textPrompt.gameObject.SetActive(false);
        MessageTipControl.Instance.EndLoading();
        link.断开("无");
        yield break;
    }


    public void ShowLogin()
    {
    }

    public void HideLogin()
    {
    }

    #endregion

    #region 注册相关

    //注册
    public void DoRegister()
    {
        string account = inputRegisterAccount.text;
        string password = inputRegisterPassword.text;
        string password2 = inputRegisterPassword2.text;
        string email = inputRegisterEmail.text;

        // A single local check covers the account, both passwords and the email. After it, the
        // email format is checked only when an email was entered, so leaving it empty is allowed.
        账号注册结果 checkres = (账号注册结果)GankTools.本地注册验证过程(account, password, email, password2);
        if (checkres != 0)
        {

            MessageBox.ShowMessage("错误", checkres.ToString(), MessageBoxButtonChoice.Ok, null, null);
            return;
        }
        if (!string.IsNullOrEmpty(email) && !GankTools.检查邮件地址是否合法(email))
        {
            MessageBox.ShowMessage("错误", "电子邮件格式错误", MessageBoxButtonChoice.Ok, null, null);
            return;
        }

        textPrompt.text = LanguageTool.GetTextByKey("正在连接...");
        textPrompt.gameObject.SetActive(true);
        // The register buttons stay hidden while waiting and come back on error or timeout.
        goRegisterButtons.gameObject.SetActive(false);
        Socket sk = Network.CreatSocket();
        LinkInClient link = new LinkInClient(sk);
        link.StartReceive();
        textPrompt.text = LanguageTool.GetTextByKey("正在注册...");
        消息_账号注册 registermsg = new 消息_账号注册();
        registermsg.账号 = account;
        registermsg.密码 = password;
        registermsg.电子邮件 = email;
        link.SendMsg(MsgType.C2S_账号注册, registermsg);

        StartCoroutine(waitingRegres(link));
    }
    //等待注册反馈
    private IEnumerator waitingRegres(LinkInClient link)
    {

        textPrompt.text = LanguageTool.GetTextByKey("等待反馈...");


        账号注册结果? res = null;
        float det = 10f;
        while (det > 0)
        {
            FistNet.RecMsg remsg = link.RecMsg();
            if (remsg != null)
            {
                // Unlike the recovery coroutines, this one leaves the loading indicator alone,
                // because DoRegister never started it.
                res = Serializer.Deserialize<账号注册结果>(remsg.ms);
            }
            if (res == null)
            {
                det -= Time.deltaTime;
            }
            else
            {
                if (res != null)
                {
                    switch (res.Value)
                    {
                        case 账号注册结果.成功:
                            {

                                goRegister.SetActive(false);
                                textPrompt.gameObject.SetActive(false);
                                goLogin.SetActive(true);
                                // After success, the registered credentials are copied into the
                                // login fields.
                                inputLoginAccount.text = inputRegisterAccount.text;
                                inputLoginPassword.text = inputRegisterPassword.text;
                                MessageBox.ShowMessage("提示", "账号注册成功", MessageBoxButtonChoice.Ok);
								link.断开 ("账号注册成功");
                                yield break;
                            }
                    }
                }
                MessageBox.ShowMessage("错误", res.ToString(), MessageBoxButtonChoice.Ok);
                goRegisterButtons.SetActive(true);
                textPrompt.gameObject.SetActive(false);
                link.断开("账号注册错误");
                yield break;
            }
            yield return 0;
        }
        MessageBox.ShowMessage("错误", "等待注册超时", MessageBoxButtonChoice.Ok);
        goRegisterButtons.SetActive(true);
        textPrompt.gameObject.SetActive(false);
        link.断开("等待注册超时");
    }
    #endregion

    #region 登陆
    /// <summary>
    /// 登录服务器
    /// </summary>
    public void DoLogin()
    {
        AudioTool.PlaySE("ButtonClick");
        string account = inputLoginAccount.text;

        // The stored flag uses the same inverted meaning that Start reads: 0 means save the
        // password.
        if (toggleSavePassword.isOn)
        {
            PlayerPrefs.SetInt("SavePassword", 0);
            PlayerPrefs.SetString("Password", inputLoginPassword.text);
        }
        else
        {
            PlayerPrefs.SetInt("SavePassword", 1);
            PlayerPrefs.DeleteKey("Password");
        }
        // When the server status is "debug" or "hide", only accounts found in t_nameContainer may
        // continue. Everyone else sees the maintenance message.
        if(String.Equals(Network.serverStatu,"debug") || String.Equals(Network.serverStatu, "hide"))
        {
            T_nameBean tnb = SrcFactory.t_nameContainer.GetBean(inputLoginAccount.text);
            if(tnb == null)
            {
                MessageBox.ShowMessage("提示", "服务器维护中", MessageBoxButtonChoice.Ok, null, null);
                return;
            }
        }
        ClientSetting.Account = inputLoginAccount.text;
        PlayerPrefs.SetString("Account", inputLoginAccount.text);
        PlayerPrefs.Save();

        // A stored tutorial step from 1 to 16 marks the tutorial for resumption. For example, step
        // 5 sets 重返教程 and 普通重连, while 0 or 17 and above leaves both unchanged.
        GameMain.iNewPlayerStep = PlayerPrefs.GetInt(ClientSetting.Account + "NewPlayerStep");
        if (GameMain.iNewPlayerStep > 0 && GameMain.iNewPlayerStep < 17)
        {
            UITool.重返教程 = true;

            UITool.isReset = 重连情况枚举.普通重连;
        }
        Player.当前套牌编号 = PlayerPrefs.GetInt(ClientSetting.Account + "DeckIndex", 0);

        textPrompt.text = LanguageTool.GetTextByKey("正在连接...");
        HideLogin();
        // LoginState is set before connecting. The login handler clears it on the success and
        // new-player results.
        Network.Instance.LoginState = true;
        Network.Instance.开始连接();
    }

    #endregion

    #region 连接
    private static void 获取服务器IP(AreaServerlist serverArea)
    {
        // One entry is picked at random from the area's list and passed to getip.
        IPitem ipItem = serverArea.ServerList.GetRandomOne<IPitem>();

        getip(ipItem.IP, ipItem.IPV6, ipItem.PORT);
    }

    /// <summary>
    /// Resolves names through DNS first so host names work. On any exception it falls back to
    /// parsing the string as a literal address, and that parse throws if it also fails.
    /// </summary>
    private static void getip(string IP, string IPv6, int port)
    {
        try
        {
            var hostAddresses = Dns.GetHostAddresses(IP);
            Network.serverIP = hostAddresses[0];
        }
        catch (Exception)
        {
            Network.serverIP = IPAddress.Parse(IP);
        }

        try
        {
            var hostAddresses = Dns.GetHostAddresses(IPv6);
            Network.serverIPv6 = hostAddresses[0];
        }
        catch (Exception)
        {
            Network.serverIPv6 = IPAddress.Parse(IPv6);
        }

        Network.serverPort = port;
    }
    #endregion


    #region 网络事件
    /// <summary>
    /// 登录服务器成功
    /// </summary>
    /// <param name="ob"></param>
    public void OnLoginConnect(object ob)
    {
        textPrompt.text = LanguageTool.GetTextByKey("正在登录...");

    }
    /// <summary>
    /// 登录服务器失败
    /// </summary>
    /// <param name="data"></param>
    private static void OnLoginConnectError(object data)
    {
        // Static, so it runs the maintenance-reason coroutine on the MessageBox instance rather
        // than on this object.
        MessageBox.Instance.StartCoroutine(MessageBox.Instance.显示服务器维护原因());
    }

    /// <summary>
    /// 账号登陆结果
    /// </summary>
    /// <param name="ms"></param>
    public void 消息处理_账号登录结果(System.IO.MemoryStream ms)
    {
        try
        {
            GS登录结果 msg = Serializer.Deserialize<GS登录结果>(ms);
            账号登录结果 res = msg.结果;

            // Success and new player both store the account, data and token and clear LoginState
            // before loading a scene. Only success also sets the player name and logs statistics.
            if (res == 账号登录结果.成功)
            {
                Player.名称 = msg.玩家名称;
                Player.载入数据(msg.数据);
                textPrompt.text = LanguageTool.GetTextByKey("正在进入游戏");
                Player.登录账号 = msg.账号;
                Network.Instance.strToken = msg.TOKEN;
                Network.Instance.LoginState = false;
                SceneManager.LoadScene("GameMain");
                StatisticsSelriFen.LogMark(GameInfoCollect.EnterValidationSuccess);
                StatisticsSelriFen.LoginEventOnClick();
            }
            else if (res == 账号登录结果.新玩家)//登陆服务器成功，但之前未创建角色
            {
                Player.登录账号 = msg.账号;
                Player.载入数据(msg.数据);
                Network.Instance.strToken = msg.TOKEN;
                Network.Instance.LoginState = false;
                SceneManager.LoadScene("CreatePlayer");
            }
            else if (res == 账号登录结果.已在另外服务器)
            {
                // The reply's single address is used for both the IPv4 and the IPv6 slot, and the
                // client then reconnects to it.
                getip(msg.地址.address,msg.地址.address,msg.地址.port);
                textPrompt.text = LanguageTool.GetTextByKey("正在连接之前登录服务器...");
                Network.Instance.开始连接();
            }
            else if (res == 账号登录结果.版本过期)
            {

                // Looks up this channel's download entry. If it has an address, the dialog offers
                // the download. Otherwise OK quits the application. Either way the connection is
                // closed and the login button is hidden.
                if (GameDatas.clientGameData.各渠道新版下载地址 != null)
                {
                    渠道对应下载地址 ChannelData = GameDatas.clientGameData.各渠道新版下载地址.Find(_渠道对应下载地址 => _渠道对应下载地址.渠道名 == NetworkSystem.me.渠道名);
                    if (ChannelData != null && !string.IsNullOrEmpty(ChannelData.下载地址))
                    {
                        MessageBox.ShowMessage("提示", "请前往下载最新版本", MessageBoxButtonChoice.Ok, delegate () { Network.Instance.前往下载版本(); }, null);
                    }
                    else
                    {
                        MessageBox.ShowMessage("错误", res.ToString(), MessageBoxButtonChoice.Ok, delegate () { Application.Quit(); }, null);
                    }
                }
                else
                {
                    MessageBox.ShowMessage("错误", res.ToString(), MessageBoxButtonChoice.Ok, delegate () { Application.Quit(); }, null);
                }
                Network.Instance.断开连接();
                LoginBtnObj.SetActive(false);
                return;
                

            }
            else if (res == 账号登录结果.需更新配置)
            {

                // Pressing OK returns to the Loading scene.
                MessageBox.ShowMessage("错误", res.ToString(), MessageBoxButtonChoice.Ok, delegate ()
                {
                    SceneManager.LoadScene("Loading");
                }, null);
                Network.Instance.断开连接();
                LoginBtnObj.SetActive(false);
                return;
            }
            else if (res == 账号登录结果.服务器未开放)
            {
                MessageBox.ShowMessage("提示", "服务器维护中", MessageBoxButtonChoice.Ok
                    );
                Network.Instance.断开连接();
                LoginBtnObj.SetActive(false);
            }
            else
            {
                LoginBtnObj.SetActive(false);
                MessageBox.ShowMessage("错误", res.ToString(), MessageBoxButtonChoice.Ok);
                Network.Instance.断开连接();
                ShowLogin();
                StatisticsSelriFen.LogMark(GameInfoCollect.EnterValidationFail,res.ToString());
            }
        }
        catch (Exception e)
        {
            Debug.Log(e.ToString());
            StatisticsSelriFen.LogMark(GameInfoCollect.EnterValidationFail, e.Message.ToString());
        }
    }
    #endregion

    #endregion

    #region 语言登录完成临时状态¬

    #region 语言
    /// <summary>
    /// Called with the SDK sign-in result. It stores the token and user id that 好玩登陆 requires and
    /// sets 是否成功登陆. isSwitch only changes the notice text.
    /// </summary>
    public void LoginSuccess(SDKLoginObject LoginInfo, bool isSwitch = false)
    {
        try
        {
            LoadingObj.gameObject.SetActive(false);
            账号管理Obj.SetActive(true);

            LoginBtnObj.SetActive(true);

            myToken = LoginInfo.token;
            myAccount = LoginInfo.UserID;
            if (Network.Instance != null)
            {
                Network.Instance.断开连接();//重新登陆时remote节点有影响
            }

            是否成功登陆 = true;
            if (isSwitch)
            {
                登陆提醒.text = LanguageTool.GetTextByKey("切换账号成功");
            }
            else
            {
                登陆提醒.text = LanguageTool.GetTextByKey("首页登录成功");
            }
            登陆成功Tween.ResetToBeginning();
            登陆成功Tween.enabled = true;
            登陆成功Tween.PlayForward();


            // These ClientSetting values are read back into the login message by 好玩登陆.
            ClientSetting.PlatformType = LoginInfo.PlatformParams;
            ClientSetting.AndroidId = LoginInfo.AndroidID;
            ClientSetting.Account = myAccount;
            ClientSetting.SystemVersion = LoginInfo.SystemVersion;
            ClientSetting.PhoneModel = LoginInfo.PhoneModel;
            ClientSetting.Country = LoginInfo.Country;
            ClientSetting.PlatformID = LoginInfo.PlatformID;
            ClientSetting.AdvertisingId = LoginInfo.AdvertisingId;
        }
        catch (Exception e)
        {
            Debug.Log("loginsuccess   " + e);
        }

    }
    public void LoginCancel()
    {
        // Records the failure so 好玩登陆 refuses to send, and hides the login button.
        账号管理Obj.SetActive(true);
        登陆提醒.text = LanguageTool.GetTextByKey("登陆失败");
        登陆成功Tween.enabled = true;
        是否成功登陆 = false;
        LoginBtnObj.SetActive(false);
    }
    #endregion

    #region 账号登录
    public TweenScale 登陆成功Tween;
    public Text 登陆提醒;
    public bool 是否成功登陆;
    public void 好玩登陆()
    {
        if (String.Equals(Network.serverStatu, "debug") || String.Equals(Network.serverStatu, "hide"))
        {
            T_nameBean tnb = SrcFactory.t_nameContainer.GetBean(ClientSetting.Account);
            if (tnb == null)
            {
                MessageBox.ShowMessage("提示", "服务器维护中", MessageBoxButtonChoice.Ok, null, null);
                return;
            }
        }
        // Sending needs both a successful sign-in flag and a non-empty token.
        if (!是否成功登陆 || string.IsNullOrEmpty(myToken))
        {
            MessageBox.ShowMessage("提示", "账号尚未登陆成功", MessageBoxButtonChoice.Ok);
            return;
        }
        消息_账号登录 msg = new 消息_账号登录();

        msg.游戏大版本号 = Global.游戏大版本号;
        msg.游戏中版本号 = Global.游戏中版本号;
        // The third version number is taken from the client config version.
        msg.游戏小版本号 = GameDatas.clientGameData.配置版本号;
        msg.渠道 = ClientSetting.PlatformType;
        msg.Android_ID = ClientSetting.AndroidId;
        msg.账号 = ClientSetting.Account;
        msg.系统版本号 = ClientSetting.SystemVersion;
        msg.设备型号 = ClientSetting.PhoneModel;
        msg.国家 = ClientSetting.Country;
        msg.语言 = ClientSetting.Language.ToString();
        msg.GAID = ClientSetting.AdvertisingId;
        msg.设备平台 = "Android";
        msg.密码 = myToken;
        Debug.Log("Network.serverIP   " + Network.serverIP + " serverPort  " + Network.serverPort + "msg.游戏中版本号 " + msg.游戏中版本号 + "msg.账号 " + ClientSetting.Account);
        // Connects before sending. If GSLink is still null afterward, nothing is sent and
        // LoginState and the loading panel are left unchanged.
        Network.Instance.开始连接();
        if (Network.Instance.GSLink == null)
        {
            return;
        }
        Network.Instance.GSLink.SendMsg(FistNet.MsgType.C2S_账号登录, msg);
        Network.Instance.LoginState = true;
        LoadingObj.gameObject.SetActive(true);
    }
    private IEnumerable NetworkDetection()
    {
        float fTiem = 0;
        // Checks every 0.5 s until GSLink exists, then every 1 s until it reports connected. The
        // retry message appears once the counter reaches its limit.
        while (Network.Instance.GSLink == null)
        {
            fTiem += 0.5f;
            if (fTiem >= 1)
            {
                MessageBox.ShowMessage("提示", "网络还未准备好，请稍后重试", MessageBoxButtonChoice.Ok);
                StopCoroutine("NetworkDetection");
            }
            yield return new WaitForSeconds(0.5f);
        }
        fTiem = 0;
        while (!Network.Instance.GSLink.已连接)
        {
            fTiem += 1;
            if (fTiem >= 2)
            {
                MessageBox.ShowMessage("提示", "网络还未准备好，请稍后重试", MessageBoxButtonChoice.Ok);
                StopCoroutine("NetworkDetection");

            }
            yield return new WaitForSeconds(1);
        }
        StatisticsSelriFen.LoginOnClick();
        StopCoroutine("NetworkDetection");
    }
    #endregion

    #region 联系我们
    public void 联系我们()
    {
        // Opens the SDK's help screen.
        SelrifenSDK.Instance.ShowHelpShift();
    }
    #endregion

    #region 账号管理
    public void 账号管理()
    {
        // Opens the SDK's account management screen.
        SelrifenSDK.Instance.ShowSelrifenAccount();
    }
    #endregion

    #endregion

}
