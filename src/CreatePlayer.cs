/*
 * Runs the character creation scene. Start marks the network as logged in and registers the
 * handler for the create result, and Update pumps Network each frame. The name is trimmed while
 * the player types and checked again before C2S_创建角色 is sent. On success the name is stored,
 * new-player step 1 is saved in PlayerPrefs under the account, and GameMain is loaded. OnDestroy
 * removes the handler.
 */
using System;
using System.IO;
using FistNet;
using ProtoBuf;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CreatePlayer : MonoBehaviour {

    [SerializeField]
    //角色名
    private InputField inputName;
    [SerializeField]
    //创建按钮
    private Button 创建按钮;
    [SerializeField]
    //提示文本
    private Text 提示文本;
    [SerializeField]
    //邀请码
    private InputField inputCode;


    // Use this for initialization
    void Start ()
    {

        Network.Instance.isLogin = true;
        Network.注册消息(MsgType.S2C_创建角色结果, 消息处理_创建角色结果);

    }

    // Update is called once per frame
    void Update ()
    {

        // Network.Instance.Update is driven only while this scene's object is alive.
        Network.Instance.Update();

    }

    void OnDestroy()
    {

        Network.注销消息(MsgType.S2C_创建角色结果);

    }

    /// <summary>
    /// 检测角色名
    /// </summary>
    public void 检测角色名变动()
    {

        int inputLength = GankTools.计算字符串显示长度(inputName.text);
        // Over 13 display-length units, one trailing character is removed and a warning is shown.
        if (inputLength > 13)
        {
            inputName.text = inputName.text.Substring(0, inputName.text.Length -1);
            MessageBox.ShowMessage("提示", "角色名太长", MessageBoxButtonChoice.Ok);
            return;
        }

    }

	/// <summary>
	/// 点击创建角色按钮
	/// </summary>
	public void 点击创建角色按钮(){
        try
        {
            var name = inputName.text;
            int len = GankTools.计算字符串显示长度(name);
            // A name is accepted at a display length from 4 to 13. It is then checked for system
            // characters and for sensitive words, and each failure shows a message and returns
            // without sending.
            if (len < 4)
            {
                MessageBox.ShowMessage("提示", "角色名太短", MessageBoxButtonChoice.Ok);
                return;
            }
            if (len > 13)
            {
                MessageBox.ShowMessage("提示", "角色名太长", MessageBoxButtonChoice.Ok);
                return;
            }
            if (GankTools.检查是否含有系统字符(name))
            {
                MessageBox.ShowMessage("提示", "角色名不能包含系统字符", MessageBoxButtonChoice.Ok);
                return;
            }
            if (GankTools.检测是否含有敏感字符(name))
            {
                MessageBox.ShowMessage("提示", "您输入的字符中含有敏感词汇请重新输入", MessageBoxButtonChoice.Ok);
                return;
            }
            Network.Instance.GSLink.SendMsg(MsgType.C2S_创建角色, inputName.text);
        }
        catch (Exception e)
        {
            // Only the exception message is logged and no dialog is shown.
            Debug.LogError(e.Message);
        }

    }


    //消息处理：创建角色
    public void 消息处理_创建角色结果(MemoryStream ms)
    {

        消息_创建角色结果 msg = Serializer.Deserialize<消息_创建角色结果>(ms);
        // 0 means success; any other value is shown to the player as a raw number.
        if (msg.创建结果 == 0)
        {

            Player.名称 = msg.玩家名称;
            // Keys are prefixed with the account so each account keeps its own values.
            PlayerPrefs.SetInt(ClientSetting.Account + "WarIndex", 1);
            Debug.Log("开始创建角色");
            StatisticsSelriFen.CreatRoleEventOnClick();

            提示文本.text = LanguageTool.GetTextByKey("登录成功");
            GameMain.iNewPlayerStep = 1;

            PlayerPrefs.SetInt(ClientSetting.Account + "NewPlayerStep", GameMain.iNewPlayerStep);
            // Both keys are saved before the scene load, so GameMain can read them at once.
            PlayerPrefs.Save();
            SceneManager.LoadScene("GameMain");
        }
        else
        {
            MessageBox.ShowMessage("错误", msg.创建结果.ToString(), MessageBoxButtonChoice.Ok);
        }

    }


}
