/*
 * Hosts the benefits panel, whose toggle, icon and face arrays are parallel and indexed by slot:
 * switching toggles shows the matching face and sets the title for that BoonBtnType. It also
 * handles the gift-claim result event. For gift 1 it records the local claim time, shows the
 * rewards and broadcasts GetMonthCardRefresh so UIMonthCardOfBoonForm.ShowMonthCard redraws.
 */
using System.IO;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using FistNet;

public class UIBoonForm : UnitySingleton<UIBoonForm>
{

    public Transform InfoFaceTran;
    
    public Toggle[] _Toggles;
    public Image[] _ToggleIcons;
    public GameObject[] _BoonFace;

    public GameObject BoonMainFace;
    public Text TitleText;
    public Image IntegrationTip;
    public Image MonthCardTip;
    public Image SignInOfWeekTip;


    private void Start()
    {
        RefreshBoonFace(BoonBtnType.MonthCard);
        EventManager.Instance.RegisterEventHandle<消息_领取礼包结果>(UIEventDefine.SendGift, 发放月卡礼包);
    }

    public void Show()
    {
        TitleText.text = LanguageTool.GetTextByKey("月卡");
        BoonMainFace.SetActive(true);
        显示积分领取礼包(Player.是否有奖励领取());//可以领取提示

        // Slot 3 is built from the prefab on the first Show and reused afterwards.
        if (_BoonFace[3] == null)
        {
            _BoonFace[3] = UITool.生成对象(CustomResources.GetPrefabByName("UI/UIIntegrationForm"), InfoFaceTran);
        }


        // Enum.GetValues sorts by underlying value, so slot i pairs with the i-th smallest
        // BoonBtnType. Each call overwrites the title, so the last enabled slot wins.
        var types = (BoonBtnType[])Enum.GetValues(typeof(BoonBtnType));
        for (int i = 0; i < _ToggleIcons.Length; i++)
        {
            if (_ToggleIcons[i].enabled)
            {
                RefreshBoonFace(types[i]);
            }
        }
        _BoonFace[3].SetActive(_ToggleIcons[3].enabled);
    }

    private void 通知玩家可购买新积分礼包(MemoryStream ms)
    {
        显示积分领取礼包(true);
    }
    public void OnBtnChange()
    {
        // Each icon's enabled state mirrors its toggle and is the flag Show reads later. Here slot
        // i is cast straight to BoonBtnType.
        for (int i = 0; i < _Toggles.Length; i++)
        {
            _ToggleIcons[i].enabled = _Toggles[i].isOn;
            if (_ToggleIcons[i].enabled)
            {
                RefreshBoonFace((BoonBtnType)i);
                _BoonFace[i].gameObject.SetActive(true);
            }
            else if (_BoonFace[i].gameObject.activeInHierarchy)
            {
                _BoonFace[i].gameObject.SetActive(false);
            }
        }
    }


    public void RefreshBoonFace(BoonBtnType type)
    {
        switch (type)
        {
            case BoonBtnType.MonthCard:
                TitleText.text = LanguageTool.GetTextByKey("月卡");
                break;
            case BoonBtnType.SignInOfWeek:
                TitleText.text = LanguageTool.GetTextByKey("7日签到");
                break;
            case BoonBtnType.LevelGift:
                TitleText.text = LanguageTool.GetTextByKey("等级礼包");
                break;
            case BoonBtnType.Integration:
                TitleText.text = LanguageTool.GetTextByKey("积分兑换");
                break;
            default:
                break;
        }

    }
    public void 显示积分领取礼包(bool IsShow)
    {
        IntegrationTip.gameObject.SetActive(IsShow);
    }

    public void 发放月卡礼包(消息_领取礼包结果 msg)
    {
        Debug.Log("显示当前礼包ID " + msg.礼包ID + "   other " + msg.结果);
        // Only gift ID 1 is handled. The time stored is local DateTime.Now, which ShowMonthCard
        // compares by calendar date, so the bonus reopens after local midnight.
        if (msg.礼包ID == 1)
        {
            if (Player.玩家数据.奖励礼包领取时间记录.ContainsKey(1))
            {
                Player.玩家数据.奖励礼包领取时间记录[1] = DateTime.Now;
            }
            else
            {
                Player.玩家数据.奖励礼包领取时间记录.Add(1, DateTime.Now);
            }
            List<领取结果> awardList = msg.领取结果列表;
            List<string> awardDesList = new List<string>();
            // A single localized header line goes above the reward list.
            awardDesList.Add(LanguageTool.GetTextByKey("恭喜你获得如下奖励"));
            MessageBox.显示奖励(awardList, awardDesList, null, false);
            Singleton<EventManager>.Instance.Broadcast(UIEventDefine.GetMonthCardRefresh);
        }
    }

}
