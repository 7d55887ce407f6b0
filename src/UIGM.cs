/*
 * Runs the debug-command panel. The toggle buttons show or hide the input, send and close
 * controls, and SendMsg sends the typed text as a GM command. The server's result is applied to
 * local player data: a success adds the returned amount to the matching currency, grants a card,
 * adds a buff or shows the month-card reward. Player.刷新信息 then refreshes the display whatever the
 * result type.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using FistNet;

public class UIGM : MonoBehaviour 
{
    public InputField mChatInput;
    public Button mChatSend;
    public Button mActiveBtn;
    public Button mUnActiveBtn;
    void Start()
    {
        Network.注册消息(MsgType.S2C_GM命令执行结果, GM命令执行结果);
    }
    public void ActiveBtn()
    {
        //填写GM命令
        mChatInput.gameObject.SetActive(true);
        mChatSend.gameObject.SetActive(true);
        mUnActiveBtn.gameObject.SetActive(true);
        mActiveBtn.gameObject.SetActive(false);

    }
    public void UnActiveBtn()
    {
        mChatInput.gameObject.SetActive(false);
        mChatSend.gameObject.SetActive(false);
        mUnActiveBtn.gameObject.SetActive(false);
        mActiveBtn.gameObject.SetActive(true);
    }
    public void SendMsg()
    {
        Network.Instance.GSLink.SendMsg<string>(MsgType.C2S_GM命令, mChatInput.text);
    }
    /// <summary>
    /// GM命令执行结果
    /// </summary>
    /// <param name="ms"></param>
    public void GM命令执行结果(MemoryStream ms)
    {
        var state = ProtoBuf.Serializer.Deserialize<GM命令执行结果>(ms);
        // Local values change only for the success types listed; any other result just falls
        // through to the refresh.
        switch (state.GM执行类型)
        {
            //按次数加东西
            case GM命令执行结果枚举.加钱成功:
                Player.玩家数据.金钱 += state.结果.数量;
                break;
            case GM命令执行结果枚举.加活力成功:
                Player.玩家数据.活力 += state.结果.数量;
                break;
            case GM命令执行结果枚举.加卡牌成功:
                Player.获得卡牌(state.结果.ID, state.结果.数量);
                break;
            case GM命令执行结果枚举.加钻石成功:
                Player.玩家数据.钻石 += state.结果.数量;
                break;
            case GM命令执行结果枚举.加抽卡包积分成功:
                Player.玩家数据.卡包抽取积分 += state.结果.数量;
                break;

            case GM命令执行结果枚举.增加充值金额成功:
                 Player.玩家数据.付费金额 += state.结果.数量;
    break;
                
            case GM命令执行结果枚举.加梅基幻术盒成功:
                // The three buff cases pass ids 3, 1 and 2, each with a count of 1.
                Player.增加BUFF(3, 1);
                break;
            case GM命令执行结果枚举.加班尼热气球成功:
                Player.增加BUFF(1, 1);
                break;
            case GM命令执行结果枚举.加蕾拉许愿成功:
                Player.增加BUFF(2, 1);
                break;
            case GM命令执行结果枚举.加月卡成功:
                 // Builds a single reward of type 6 with count 10 and shows it with the first
                 // month-card purchase text.
                 领取结果 temp = new 领取结果();
                temp.领取类型 = 6;
                temp.数量 = 10;
                System.Collections.Generic.List<领取结果> list = new System.Collections.Generic.List<领取结果>();
                list.Add(temp);
                System.Collections.Generic.List<领取结果> lsRewards = list;
                System.Collections.Generic.List<string> lsDesc = new System.Collections.Generic.List<string>();
                lsDesc.Add(LanguageTool.GetTextByKey("月卡购买结果第一次弹窗"));
                MessageBox.显示奖励(lsRewards, lsDesc);
                break;
            default:
                break;
        }
        Player.刷新信息();

    }
}
