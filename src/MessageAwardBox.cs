/*
 * Steps through a list of reward results, one page per OK press. ShowAward stores the list and
 * resets ShowIndex. ReOpenFace then shows the entry at ShowIndex on the currency face or the card
 * face and advances the index. The caller's OK callback is attached only to the last entry's page.
 * CloseWin runs once the list is used up and restores the buttons to ReOpenFace alone.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections.Generic;
using System.Linq;
using FistNet;

/// <summary>
/// 显示获得奖励物品
/// </summary>
public class MessageAwardBox : MonoBehaviour
{
    #region 参数
    private UnityAction _OkEvent;
    private bool _OkAttached;
    [SerializeField]
    private GameObject CurrencyFace;
    [SerializeField]
    private Button OkBtn1;
    [SerializeField]
    public Text message1;
    [SerializeField]
    private Image Icon1;
    [SerializeField]
    private Text AwardNumText1;

    private List<领取结果> _Results;
    private bool m_isBuff;
    [SerializeField]
    private GameObject CardOrPieceFace;
    [SerializeField]
    private Image PieceIcon;
    [SerializeField]
    private Button OkBtn2;
    [SerializeField]
    public Text message2;
    [SerializeField]
    private CardCommon cardCommon;
    [SerializeField]
    private Text AwardNumText2;
    List<string> Strs;
    int ShowIndex;
    string str1, str2;

    #endregion
    void Start()
    {
        // When the box is shown in the same frame it is created, Start runs after the first
        // ShowAward. That is why both Show methods reload these texts if they are still empty.
        str1 = LanguageTool.GetTextByKey("恭喜你获得如下奖励");
        str2 = LanguageTool.GetTextByKey("恭喜你获得{0}");
        OkBtn1.onClick.AddListener(ReOpenFace);
        OkBtn2.onClick.AddListener(ReOpenFace);
    }

    /// <summary>
    /// 显示通用奖励
    /// </summary>
    /// <param name="results">奖励列表</param>
    /// <param name="InfoStrs">描述文字列表</param>
    public void ShowAward(List<领取结果> results, List<string> InfoStrs=null, UnityAction OkEvent = null,bool isBuff =false)
    {
        ShowIndex = 0;
        _Results = results;
        Strs = InfoStrs;
        _OkEvent = OkEvent;
        _OkAttached = false;
        m_isBuff = isBuff;
        ReOpenFace();
    }

    /// <summary>
    /// 显示体力弹窗
    /// </summary>
    /// <param name="awardType">奖励的类型</param>
    /// <param name="awardNum">奖励数量</param>
    /// <param name="messageInfo">描述文字</param>
    public void ShowCurrency(领取类型 awardType ,int awardNum ,string messageInfo=null)
    {

        CurrencyFace.SetActive(true);
        CardOrPieceFace.SetActive(false);
        if (string.IsNullOrEmpty(str1))
        {
            str1 = LanguageTool.GetTextByKey("恭喜你获得如下奖励");
        }
        // Description strings, when given, are indexed by ShowIndex, so the list needs at least as
        // many entries as there are results. A null entry falls back to the generic text.
        if (null != Strs && Strs[ShowIndex] != null)
        {
            this.message1.text = UITool.添加换行符(LanguageTool.GetTextByKey(Strs[ShowIndex]));
        }
        else
        {
            this.message1.text = LanguageTool.GetTextByKey(str1);
        }
        Icon1.sprite = UITool.获得奖励图标(awardType);
        Icon1.SetNativeSize();
        int buffNum=0;
        // The bonus applies only to 粉尘 and 金钱 when isBuff is set, and it uses integer division. A
        // rate of 20 on 150 gives 30, shown as X150(+30). A rate of 20 on 4 gives 0, so only X4 is
        // shown.
        if (awardType == 领取类型.粉尘 && m_isBuff)
        {
            buffNum = Player.粉尘收益比例 * awardNum / 100;
        }
        else if (awardType == 领取类型.金钱 && m_isBuff)
        {
            buffNum = Player.金币收益比例 * awardNum / 100;
        }
        string buffStr = "<color=#79FF2CFF>(+" + buffNum + ")</color>";
        if (buffNum > 0)
        {
            this.AwardNumText1.text = "X" + awardNum + buffStr;
        }
        else
        {
            this.AwardNumText1.text = "X" + awardNum;
        }
        // This is true only on the last entry. With two results and ShowIndex 1, 2 <= 2 adds the
        // callback, so it fires when the final page is confirmed.
        if (_OkEvent != null && _Results.Count <= 1 + ShowIndex)
        {
            OkBtn1.onClick.AddListener(_OkEvent);
            _OkAttached = true;
        }  
    }
    /// <summary>
    /// 显示卡牌or碎片弹窗
    /// </summary>
    /// <param name="awardType">奖励的类型</param>
    /// <param name="ID">卡牌ID</param>
    /// <param name="awardNum">数量</param>
    /// <param name="messageInfo">描述文字</param>
    public void ShowCardOrPiece(领取类型 awardType ,int ID ,int awardNum ,string messageInfo = null )
    {
         if (string.IsNullOrEmpty(str2))
         {
             str2 = LanguageTool.GetTextByKey("恭喜你获得{0}");
         }
        CurrencyFace.SetActive(false);
        CardOrPieceFace.SetActive(true);
        PieceIcon.enabled = (awardType == 领取类型.碎片);
        cardCommon.Refresh(ID);
        if (null != Strs && Strs[ShowIndex] != null)
        {
            this.message2.text = UITool.添加换行符(LanguageTool.GetTextByKey(Strs[ShowIndex]));
        }
        else
        {
            this.message2.text = LanguageTool.GetTextByKey(string.Format(LanguageTool.GetTextByKey(str2), LanguageTool.GetTextByKey(awardType.ToString())));
        }  
        AwardNumText2.text = "X" + awardNum;
        if (_OkEvent != null && this._Results.Count <= ShowIndex + 1)
        {
            OkBtn2.onClick.AddListener(_OkEvent);
            _OkAttached = true;
        }
    }
    void CloseWin()
    {
        _Results = null;
        ShowIndex = 0;
        // Removing all listeners drops any callback added for the last page. ReOpenFace is then
        // added back so the reused box works on its next ShowAward.
        OkBtn1.onClick.RemoveAllListeners();
        OkBtn2.onClick.RemoveAllListeners();
        OkBtn1.onClick.AddListener(ReOpenFace);
        OkBtn2.onClick.AddListener(ReOpenFace);
        MessageBox.isShow = false;
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// 弹窗控制函数
    /// </summary>
    private void ReOpenFace()
    {
        // The box closes once the index is past the end of the list. With two results, the third
        // press finds 2 < 3.
        if (_Results.Count < ShowIndex + 1)
        {
            CloseWin();
            if (_OkEvent != null && !_OkAttached)
            {
                _OkEvent();
            }
            return;
        }

        领取类型 类型 = (领取类型)(_Results[ShowIndex].领取类型);
        switch (类型)
        {
            case 领取类型.体力:
            case 领取类型.金钱:
            case 领取类型.钻石:
            case 领取类型.粉尘:
            case 领取类型.活跃度:
                ShowCurrency(类型, _Results[ShowIndex].数量);
                break;
            case 领取类型.卡牌:
            case 领取类型.碎片:
                ShowCardOrPiece(类型, _Results[ShowIndex].ID, _Results[ShowIndex].数量);
                break;
            // 礼包 entries have no page of their own. The index advances and the next entry is shown
            // at once through recursion.
            case 领取类型.礼包:
                ShowIndex += 1;
                ReOpenFace();
                return;
            // Unknown types show nothing new but still advance the index, so the previous page
            // stays visible until the next press.
            default:
                break;
        }
        ShowIndex += 1;
    }

}
