/*
 * A tile for one tournament type holds its open window, shows open or closed styling and opens the
 * event. Refresh, fed by the open-time reply in SceneTournament, sets StartTime and EndTime.
 * GetState compares the clock with them, and SceneTournament reads both every frame. OnClick
 * checks the unlock rules before handing the type to SceneTournament.ShowTournament.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;    

public class Tournament : MonoBehaviour
{
    public enum 赛事状态 // 赛事状态
    {
        未开放 = 0, // 未开放
        未到开放时间 = 1, // 未到开放时间
        开放中 = 2, // 开放中
        开放时间已结束 = 3, // 开放时间已结束
    }
    #region 成员

    public Text TextName; // 名称
    public Text TextOpenTime; // 开放时间
    public Text TextPrompt; // 赛事描述
    public Text TextDesc; // 赛事描述（开放状态描述）
    // 最近开放/正在开放 开始时间 结束时间
    [HideInInspector]
    public DateTime StartTime;
    [HideInInspector]
    public DateTime EndTime;

    private int 真理之路胜利次数;
    public Image ImageBg;

    #endregion

    /// <summary>
    /// 赛事类型
    /// </summary>
    public 赛事类型 类型;
    private bool isOpenTournament = true;//挑战是否开放
    void Start()
    {

    }
    private void OnEnable()
    {
        // 远征星海 has no window: it unlocks by best power alone, and Refresh skips it.
        if (类型 == 赛事类型.远征星海)
        {
            //计算是否解锁星海
            isOpenTournament = Player.玩家数据.最高战力 >= GameDatas.clientGameData.星海解锁战力要求;
            ImageBg.material = isOpenTournament ? null : UITool.DisColor;
            TextDesc.text = LanguageTool.GetTextByKey("全天开放");
            TextOpenTime.enabled = false;

        }

    }

    // 刷新赛事数据
    public void Refresh(DateTime start, double min, bool isOpen)
    {
        if(类型== 赛事类型.远征星海)
        {
            return;
        }
        isOpenTournament = isOpen;
        // The start is converted from UTC to local time. A start of 12:00 local with 90 minutes,
        // for example, gives an EndTime of 13:30 and the text 12:00-13:30.
        StartTime = start.ToLocalTime();
        EndTime = StartTime.AddMinutes(min);
        TextPrompt.text = UITool.添加换行符(String.Format(LanguageTool.GetTextByKey(类型.ToString()+ "描述"), GameDatas.clientGameData.金库要求战力));

        if (GetState() == 赛事状态.开放中)
        {
            TextOpenTime.enabled = false;
            TextDesc.text = LanguageTool.GetTextByKey("活动进行中");
            ImageBg.material = null;
        }
        else
        {
            TextOpenTime.enabled = true;
            ImageBg.material = UITool.DisColor;

            TextDesc.text = LanguageTool.GetTextByKey("开放时间");
            TextOpenTime.text = string.Format("{0:D2}:{1:D2}-{2:D2}:{3:D2}", StartTime.Hour, StartTime.Minute, EndTime.Hour, EndTime.Minute);
        }
    }

    // 获取当前赛事状态 
    public 赛事状态 GetState()
    {
        // Both bounds are strict, so the exact start moment counts as closed. Only 开放中 or 未到开放时间
        // is returned, the latter also after EndTime, and the background material is set as a side
        // effect.
        if (System.DateTime.Now > StartTime && System.DateTime.Now < EndTime)
        {
           
            ImageBg.material = null;
            return 赛事状态.开放中;
        }
        else
        {
            if (ImageBg.material == null)
            {
                ImageBg.material = UITool.DisColor;
            }


            return 赛事状态.未到开放时间;

        }
    }

    #region 响应函数
    // 点击赛事
    public void OnClick() {
        #region 解锁条件
        if (类型 == 赛事类型.远征星海) {
            // Function entry 10 sets the unlock rule: type 2 needs best power of at least Value,
            // and type 5 needs a level of at least Value. Any other type, or a missing entry, lets
            // the click through.
            T_functionBean t = SrcFactory.t_functionContainer.GetBean(10);
            if (t != null)
            {
                if (t.Type == 2) {
                    if (Player.玩家数据.最高战力 < t.Value) {
                        MessageBox.ShowMessage("提示", String.Format(CurrencyUtil.Instance.GetUnlockDocs(解锁类型.战斗力解锁), t.Value));
                        return;
                    }
                }
                else if(t.Type == 5)// 5:等级限制
                {
                    if (Player.玩家数据.等级 < t.Value) {
                        MessageBox.ShowMessage("提示", String.Format(CurrencyUtil.Instance.GetUnlockDocs(解锁类型.等级解锁), t.Value));
                        return;
                    }
                
                }
            }
           
        }
        #endregion
        if (类型 == 赛事类型.眠龙飞舞)
        {
            // An unset key reads as 0, so the reminder shows only on the first click; the key is
            // the type name.
            if (PlayerPrefs.GetInt(类型.ToString()) == 0)
            {
                MessageBox.ShowMessage("提示", "金库提醒");
            }
            PlayerPrefs.SetInt(类型.ToString(), 1);
        }
        SceneTournament.Instance.ShowTournament(类型);
    }

    #endregion
}
