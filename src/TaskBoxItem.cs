/*
 * One chest on the activity board. Start shows its required amount and registers the claim reply
 * handler. UpdateState sets the state, effect and sprite. Holding the box for more than 0.1
 * seconds shows the shared tooltip under it, and releasing removes it. Tapping sends one claim
 * when armed, or otherwise opens the reward description. The reply records the claimed chest and
 * grants its rewards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using FistNet;
using ProtoBuf;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;

public class TaskBoxItem : MonoBehaviour
{
    public Text 奖励数量;
    public Image mboxPng;
    /// <summary>
    /// Indexes 0 and 1 are the daily chest unclaimed and claimed; 2 and 3 are the same for the
    /// other type.
    /// </summary>
    public Sprite[] 宝箱图片资源;

    private float mpPressTime;
    private bool isPressMp;

    private 宝箱领取状态 当前状态;

    public 宝箱类型 当前类型;

    public int mItemindex;

    public GameObject TipsObj;
    public Text Tiptext;

    /// <summary>
    /// Armed only by UpdateState with a claimable state and cleared after a send, so further taps
    /// open the description until the next UpdateState.
    /// </summary>
    private bool bSend = false;//是否能发送消息
    private bool IsContinue = false;//判断是否有两次都是显示金币或粉尘，显示方式验证
    public GameObject 宝箱特效;
    private Transform mTarget;

    public GameObject Tipsbox;//活跃度描述界面
    public TaskBoxDes boxdes;
    private GameObject tran;
    private int rewardIndex;//奖励的索引码
    private void Awake()
    {
        宝箱特效.SetActive(false);
    }

    void Start()
    {
        奖励数量.text = TaskControl.Instance.mitemNum[mItemindex].ToString();
        Network.注册消息(MsgType.S2C_返回活跃领奖结果, 活跃领奖结果);
    }

    public void UpdateState(宝箱领取状态 宝箱状态)
    {
        当前状态 = 宝箱状态;
        if (当前状态 == 宝箱领取状态.可以领取)
        {
            bSend = true;
            宝箱特效.SetActive(true);
        }
        else
        {
            宝箱特效.SetActive(false);
        }
        UpdateImage();
    }

    private void UpdateImage()
    {
        if (当前类型 == 宝箱类型.日宝箱)
        {
            if (当前状态 == 宝箱领取状态.已领取)
            {
                mboxPng.sprite = 宝箱图片资源[1];
            }
            else
            { 
                mboxPng.sprite = 宝箱图片资源[0];
            }
        }
        else
        {
            if (当前状态 == 宝箱领取状态.已领取)
            {
                mboxPng.sprite = 宝箱图片资源[3];
            }
            else
            {
                mboxPng.sprite = 宝箱图片资源[2];
            }
        }
    }

    public void OnPressMp(int index)
    {
        TaskControl.Instance.ActiveObj.SetActive(false);
        TipsObj.SetActive(false);
        // Saved for Update, which hangs the tooltip anchor under this transform.
        mTarget = mboxPng.gameObject.transform;
        TaskControl.Instance.ActiveText.text = LanguageTool.GetTextByKey(getKey());
        isPressMp = true;
    }

    public void OnUnPressMp(int index)
    {
        isPressMp = false;
        mpPressTime = 0;
        TaskControl.Instance.ActiveObj.SetActive(false);
        // Removes the anchor object that Update created during the press.
        if (tran != null)
            Destroy(tran);
    }

    public void DailyBoxButton(int index)
    {
        switch (当前状态)
        {
            case 宝箱领取状态.已领取:
                break;
            case 宝箱领取状态.可以领取:
            // An unclaimed chest also sends a claim if bSend is still armed.
            case 宝箱领取状态.未领取:
                if (bSend == true)
                {
                    Network.Instance.GSLink.SendMsg<int>(MsgType.C2S_领取活跃度奖励, index);
                    bSend = false;
                    return;
                }
                break;
        }
        // index is 1-based: index 3 reads the third entry, at position 2.
        boxdes.Show(SrcFactory.t_activeContainer.GetList[index - 1]);
        Tipsbox.SetActive(true);
    }

    public string getKey()
    {
        string key = string.Empty;
        switch (mItemindex)
        {
            case 1:
                key = "活跃宝箱一tips提示";
                break;
            case 2:
                key = "活跃宝箱二tips提示";
                break;
            case 3:
                key = "活跃宝箱三tips提示";
                break;
            case 4:
                key = "活跃宝箱四tips提示";
                break;
            case 5:
                key = "活跃宝箱五tips提示";
                break;
            case 6:
                key = "活跃宝箱六tips提示";
                break;
            case 7:
                key = "活跃宝箱七tips提示";
                break;
        }
       
        return key;
    }
    void Update()
    {
        if (isPressMp)
        {
            mpPressTime += Time.deltaTime;
            // Waits out 0.1 seconds of holding; the inactive check makes the anchor get created
            // once per press.
            if (mpPressTime > 0.1f && TaskControl.Instance.ActiveObj.activeInHierarchy == false)
            {
                TaskControl.Instance.ActiveObj.SetActive(true);

                // An empty child of the box is offset down and serves only to get a world position
                // for the shared tooltip.
                tran = new GameObject();
                tran.transform.parent = mTarget;
                tran.transform.localPosition = new Vector3(0, mTarget.localPosition.y - 120, 0);
                TaskControl.Instance.ActiveObj.transform.position = tran.transform.position;
            }
        }

    }
    //结果
    private void 活跃领奖结果(MemoryStream ms)
    {
        消息_返回活跃领奖信息 消息 = Serializer.Deserialize<消息_返回活跃领奖信息>(ms);

        // Code 0 is success; codes 1 to 3 only set the state, and other codes do nothing.
        switch (消息.领奖结果)
        {
            case 0:
                Network.Instance.GSLink.SendMsg<int>(MsgType.C2S_查询活跃度信息, 0);
                // Only the state changes here; the sprite and effect keep their look until
                // UpdateState runs again.
                当前状态 = 宝箱领取状态.已领取;
                // IDs above 6 go to the weekly record, the rest to the daily one. Dictionary.Add
                // throws if that ID is already recorded.
                if (消息.ID > 6)//钻石宝箱
                {
                    Player.玩家数据.周活跃领奖.Add(消息.ID, 0);//领取
                }
                else//日常
                {
                    Player.玩家数据.天活跃领奖.Add(消息.ID, 0);
                }

                MessageBox.显示奖励(消息.领取结果列表, null, null, true);
                Player.获取奖励(消息.领取结果列表,true);

                break;//领取成功
            case 1:
                当前状态 = 宝箱领取状态.未领取;
                break;//未到领取时间
            case 2:
                当前状态 = 宝箱领取状态.未领取;
                break;//未领取
            case 3:
                当前状态 = 宝箱领取状态.可以领取;
                break;//可以领取
            default:
                break;
        }
    }
    private void 获取奖励(T_activeBean active)
    {
        List<int> Rewards = new List<int>();
        rewardIndex = 0;
        List<int> RewardTypeList = new List<int>();
        List<int> RewardNumList = new List<int>();
        List<int> RewardChoiceList = new List<int>(); //此数组用于描述卡包积分内相同类型的卡牌，玩家的选择，其余奖励此数组保持0

        JSONArray rewards = SimpleJSON.JSON.Parse(active.Reward).AsArray; //解析配置表中的奖励字符串
        for (int i = 0; i < rewards.Count; i++)
        {
            JSONArray reward = rewards[i].AsArray;
            int rType = 0;
            int rNumber = 0;
            switch (reward.Count)
            {
                case 3: //跳出循环，第三数命名的部分以后扩充使用
                    continue;
            }
            rType = int.Parse(reward[0]);
            rNumber = int.Parse(reward[1]);
            //增加本次奖励获取
            RewardTypeList.Add(rType);
            RewardNumList.Add(rNumber);
        }
        MessageBox.显示奖励类型弹窗(RewardTypeList, RewardNumList, null);
    }
}
