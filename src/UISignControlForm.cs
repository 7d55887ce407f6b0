/*
 * Builds the seven-day check-in panel for one round. RefreshAward stores the round and day on the
 * player data, loads the item prefab once, and creates one item per reward entry from the round's
 * JSON reward array. Days before today are drawn as claimed, and today's item is cached for later.
 * A coroutine then waits, plays that item's claim animation, and shows today's reward from the
 * server result. ShowSignAwardFace reports the claim and sets the flag that lets OnClose destroy
 * the panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using SimpleJSON;
using FistNet;

/// <summary>
/// 7日签到
/// </summary>
public class UISignControlForm : MonoBehaviour
{
    public Sprite SignInBgSprite;
    public Sprite SignOutBgSprite;
    public Sprite NoSignInBgSprite;
    public Sprite NoSignOutBgSprite;

    /// 物体父物体UI
    public Transform UpGroupTran;
    public Transform DownGroupTran;

    private GameObject PrefabSignItem;

    /// 基础显示
    public Text TitleText;

    /// 显示签到奖励
    public GameObject ShowAwardObj;
    public GameObject ShowCardObj;
    public Text AwardObjNumText;
    public CardCommon cardCommon;
    public Image AwardObjIcon;

    /// 当前签到弹窗
    private UISignItemForm _SignItemCache;

    ///当前是否获得奖励
    private bool _hasGetAward = false;

    /// Use this for initialization
    private void Start()
    {

    }

    /// <summary>
    /// index is the round and day is the 1-based day within it; awardResult must hold at least one
    /// entry, because the dialog coroutine reads result[0]. Example: for day 3, entries 0 and 1 are
    /// drawn as claimed and entry 2 becomes the cached item.
    /// </summary>
    public void RefreshAward(int index, int day, List<领取结果> awardResult)
    {
        Player.玩家数据.签到轮数 = index;
        Player.玩家数据.签到天数 = day;
        // The prefab is fetched on the first call and reused by later calls.
        if (PrefabSignItem == null)
        {
            PrefabSignItem = CustomResources.GetPrefabByName("UI/UISignItemForm");
        }

        TitleText.text = LanguageTool.GetTextByKey(string.Format("第{0}轮七日签到标题", index));

        //签到表中对应的多轮签到数据
        T_signinBean t_SignItemBean = SrcFactory.t_signinContainer.GetBean(index);
        //Daytype:奖励类型  DayNum：对应数量  Id：对应id  DayIndex：对应第几天  
        JSONArray t_SignItem = JSON.Parse(t_SignItemBean.Reward).AsArray;

        // Items 0 to 3 go to the upper row and the remaining items go to the lower row.
        for (int i = 0; i < t_SignItem.Count; i++)
        {
            GameObject t_obj = Instantiate(PrefabSignItem);

            //设置父物体及样式
            t_obj.transform.SetParent(i < 4 ? UpGroupTran : DownGroupTran);
            UISignItemForm t_Item = t_obj.GetComponent<UISignItemForm>();
            //设置是否签到过
            if (i < day - 1)
                t_Item.Resfresh(t_SignItem[i], i + 1, true);
            else
                t_Item.Resfresh(t_SignItem[i], i + 1);

            // day must fall between 1 and the entry count so that _SignItemCache is set before
            // ShowAwarDialog uses it.
            if (i == day - 1)
                _SignItemCache = t_Item;

            // SetParent keeps the world transform by default, so the local scale is reset after
            // reparenting.
            t_Item.transform.localScale = Vector2.one;
        }

        // The coroutine only starts here, so Player.获取奖励 below applies the reward before any
        // animation plays.
        StartCoroutine(ShowAwarDialog(awardResult));

        Player.获取奖励(awardResult);
    }

    private IEnumerator ShowAwarDialog(List<领取结果> result)
    {
        // The timing is a 1 second wait, then today's item animates, then 1.2 more seconds before
        // the reward popup appears.
        yield return new WaitForSeconds(1.0f);

        _SignItemCache.PlayGetAward(SignOutBgSprite, SignInBgSprite);
        //播放动画后弹窗-显示
        yield return new WaitForSeconds(1.2f);
        领取类型 t_type = (领取类型)result[0].领取类型;
        // Only the first result is shown, and a type not listed here leaves both reward displays
        // unchanged.
        switch (t_type)
        {
            case 领取类型.体力:
            case 领取类型.金钱:
            case 领取类型.钻石:
            case 领取类型.粉尘:
                ShowAwardObj.SetActive(true);
                AwardObjIcon.sprite = UITool.获得奖励图标(t_type);
                AwardObjIcon.SetNativeSize();
                ShowCardObj.SetActive(false);
                AwardObjNumText.text = "+" + result[0].数量;
                break;
            case 领取类型.卡牌:
            case 领取类型.碎片:
                ShowCardObj.SetActive(true);
                ShowAwardObj.SetActive(false);
                cardCommon.Refresh(result[0].ID, -1);
                break;
        }
    }

    /// <summary>
    /// Sends the claim message with true, broadcasts UISignIn_Refresh to listeners, then allows
    /// OnClose to close the panel.
    /// </summary>
    public void ShowSignAwardFace()
    {
        RefeshSignInfo();
        Network.Instance.GSLink.SendMsg(MsgType.C2S_签到结果, true);
        Singleton<EventManager>.Instance.Broadcast(UIEventDefine.UISignIn_Refresh);
        _hasGetAward = true;
    }

    /// <summary>
    /// 当日签到完成后，刷新签到状态
    /// </summary>
    public void RefeshSignInfo()
    {
       
    }

    public void OnClose()
    {
        // Before the claim, closing does nothing; after it, the panel is destroyed one second
        // later.
        if (!_hasGetAward)
            return;
        Destroy(gameObject, 1.0f);
    }
}
