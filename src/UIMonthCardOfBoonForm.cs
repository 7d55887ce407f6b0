/*
 * Draws the month-card section from two pieces of player data: buff 4's expiry decides whether the
 * card is active, and the time stored under key 1 of the gift-claim record decides whether today's
 * bonus is still open. It redraws when enabled and whenever GetMonthCardRefresh is broadcast, and
 * unregisters that handler on destroy.
 */
using System;
using FistNet;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;

public class UIMonthCardOfBoonForm : MonoBehaviour
{

    public Text MonthCardTipText;
    public Button GoBuyMonthCardBtn;
    public Button GetMonthCardBtn;
    public Text HasGetText;

    void Start()
    {
        GoBuyMonthCardBtn.onClick.AddListener(GoMonthCard);
        GetMonthCardBtn.onClick.AddListener(GetMonthCard);

        Singleton<EventManager>.Instance.RegisterEventHandle(UIEventDefine.GetMonthCardRefresh,ShowMonthCard);
    }

    void OnEnable()
    {
        ShowMonthCard();
    }

    void OnDestroy()
    {
        Singleton<EventManager>.Instance.UnRegisterEventHandle(UIEventDefine.GetMonthCardRefresh, ShowMonthCard);
    }

    public void ShowMonthCard()
    {
        bool hasMonthCardBuff = false;
        if (Player.玩家数据.BUFFS.ContainsKey(4))
        {
            // The expiry is compared with UtcNow and is only converted to local time for display.
            hasMonthCardBuff = Player.玩家数据.BUFFS[4].到期时间 > DateTime.UtcNow;
        }
        MonthCardTipText.text = hasMonthCardBuff ? LanguageTool.GetTextByKey("月卡剩余时间") + TimeUtils.SplitTimeHour(Player.玩家数据.BUFFS[4].到期时间.ToLocalTime()) : LanguageTool.GetTextByKey("未激活");
        GoBuyMonthCardBtn.gameObject.SetActive(!hasMonthCardBuff);
        bool canGetBonus = false;
        // A claim counts for the local calendar date it was made, so a claim at 23:50 yesterday
        // leaves the bonus open today.
        if (!Player.玩家数据.奖励礼包领取时间记录.ContainsKey(1) || Player.玩家数据.奖励礼包领取时间记录[1].Date != DateTime.Now.Date)
        {
            canGetBonus = true;
            //通知主界面显示有奖励可以领取
            if (hasMonthCardBuff)
            {
                Singleton<EventManager>.Instance.Broadcast(UIEventDefine.Boon_Tip);
            }
        }
        // With no active card, neither the claim button nor the claimed text is shown.
        GetMonthCardBtn.gameObject.SetActive(hasMonthCardBuff && canGetBonus);
        HasGetText.enabled = hasMonthCardBuff && !canGetBonus;

    }

    public void GetMonthCard()
    {
        //领取月卡奖励
        //发送领取消息
        Network.Instance.GSLink.SendMsg(MsgType.C2S_领取礼包, 1);
    }

    public void GoMonthCard()
    {
        ShopControl.Instance.Show();
        ShopControl.Instance.区域显示(2);
        PayShop.Instance.PayShow();
        UnitySingleton<UIBoonForm>.Instance.BoonMainFace.SetActive(false);
    }
}
