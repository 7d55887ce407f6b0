/*
 * Shows one points-reward package per page from t_integralContainer. pageIndex is zero-based and
 * the package Id is pageIndex + 1. OnEnable loads the claimed record and the current page from
 * Player. UpdatePage then sets the arrows and the condition text and rebuilds the reward items
 * through InstanceCard. Fixed packages preselect index 0, while choose-one packages wait for a
 * CardBoxItem toggle to call UpdateToogle. 领取积分 warns when cards would overflow, then sends the
 * request, and the reply handler records the choice and grants the rewards.
 */
using System.Collections.Generic;
using System.IO;
using FistNet;
using ProtoBuf;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 集成系统UI界面
/// </summary>
public class UIIntegrationForm : MonoBehaviour
{
    private static UIIntegrationForm _Instance = null;

    public static UIIntegrationForm Instance
    {
        get { return _Instance; }
    }
    /// <summary>
    /// 向右滑动按钮
    /// </summary>
    public Button RightBtn;
    /// <summary>
    /// 向左滑动按钮
    /// </summary>
    public Button LeftBtn;

    public Transform[] OneCard;
    public Transform[] TwoCard;
    public Transform[] ThreeCard;
    public Transform[] FourCard;

    public GameObject cardItem;
    /// <summary>
    /// 已领取
    /// </summary>
    public GameObject 已领取;

    /// <summary>
    /// 领取按钮
    /// </summary>
    public GameObject 领取按钮;

    /// <summary>
    /// 礼包的最大页码
    /// </summary>
    private int maxpage;

    /// <summary>
    /// pageIndex从0开始
    /// </summary>
    private int pageIndex = -1;

    /// <summary>
    /// 已经获取的积分
    /// </summary>
    public Text mPlayer当前积分;
    /// <summary>
    /// 该页面的积分
    /// </summary>
    public Text mPage当前积分;
    //选择或领取文本
    public Text SelectionPromptText;

    public Material disColor;
    private Image ButtonImg;
    private Button 领取Btn;

    private List<CardBoxItem> lsCardBox = new List<CardBoxItem>();
    private List<GameObject> mBoxItems = new List<GameObject>();
    private List<Toggle> lsToggle = new List<Toggle>();
    /// <summary>
    /// true:就是领取，false:就是已领取
    /// </summary>
    private bool 当前是否领取 = true;
    //记录点击领取的的ID，key:领取的积分Id，value:选择第几个的奖励
    private Dictionary<int, int> 积分领取奖励 = new Dictionary<int, int>();
    //记录选择奖励项
    int ToggleIndex = -1;
    //记录已发送领取请求的礼包ID和选择项
    private int 待领取ID = -1;
    private int 待领取Index = -1;


    void Awake()
    {

        _Instance = this;
        // One page per package row, so valid page indices run from 0 to maxpage - 1.
        maxpage = SrcFactory.t_integralContainer.GetList.Count;
        ButtonImg = 领取按钮.GetComponent<Image>();
        领取Btn = 领取按钮.GetComponent<Button>();
        Network.注册消息(MsgType.S2C_领取积分礼包结果, 领取积分礼包结果);
        
        // The template stays hidden; InstanceCard activates each copy it makes.
        cardItem.SetActive(false);

    }

    void OnEnable()
    {
        ShowUIIntegration();
        UpdatePage();
    }


    void Update()
    {

    }

    /// <summary>
    /// 服务器返回领取积分奖励结果
    /// </summary>
    /// <param name="ms"></param>
    private void 领取积分礼包结果(MemoryStream ms)
    {
        消息_领取积分礼包结果 nResult = Serializer.Deserialize<消息_领取积分礼包结果>(ms);
        System.Int32 result = nResult.结果;
        // Only result 0 is handled; any other result leaves the page unchanged.
        switch (result)
        {
            case 0:
                {
                    // After ShowUIIntegration this dictionary is the same object as
                    // Player.玩家数据.积分领取奖励, so the record also lands in player data. Add throws if
                    // the id is already present.
                    积分领取奖励.Add(待领取ID, 待领取Index);
                    // Relies on list position pageIndex holding the package whose Id is pageIndex
                    // + 1, the same mapping that 领取积分 uses with GetBean.
                    更新领取状态(SrcFactory.t_integralContainer.GetList[pageIndex]);
                    Player.获取奖励(nResult.领取结果列表, true);
                    MessageBox.显示奖励(nResult.领取结果列表);
                    UnitySingleton<UIBoonForm>.Instance.显示积分领取礼包(Player.是否有奖励领取());
                }
                break;
        }
    }



    /// <summary>
    /// 是否可领取
    /// </summary>
    public bool IsCanOpen(int Num)
    {
        bool isCanOpen = false;

        return isCanOpen;
    }

    /// <summary>
    /// 打开UI集成界面
    /// </summary>
    public void ShowUIIntegration()
    {
        // Assigns a reference, not a copy, so later changes here and in player data are shared.
        积分领取奖励 = Player.玩家数据.积分领取奖励;
        //已经获得的积分
        mPlayer当前积分.text = string.Format(LanguageTool.GetTextByKey("拥有积分"), Player.玩家数据.卡包抽取积分);

        //当前页面需要的积分
        pageIndex = Player.GetIntegralPage();
    }


    /// <summary>
    /// 根据当前Page页码刷新界面
    /// </summary>
    void UpdatePage()
    {
        //如果当前页码为0无法向左滑动
        if (pageIndex <= 0)
        {
            // The arrows are the only bound on paging; 向右滑动 and 向左滑动 change pageIndex without
            // checking it.
            LeftBtn.gameObject.SetActive(false);
            RightBtn.gameObject.SetActive(pageIndex < maxpage - 1);
        }
        else if (pageIndex >= maxpage - 1)
        {
            //最后一页无法向右滑动
            LeftBtn.gameObject.SetActive(true);
            RightBtn.gameObject.SetActive(false);
        }
        else
        {
            LeftBtn.gameObject.SetActive(true);
            RightBtn.gameObject.SetActive(true);
        }



        mPage当前积分.text = string.Format(LanguageTool.GetTextByKey("领取条件"), SrcFactory.t_integralContainer.GetList[pageIndex].Condition);

        InstanceCard(SrcFactory.t_integralContainer.GetList[pageIndex]);
    }

    /// <summary>
    /// 点击获得积分跳转到商店
    /// </summary>
    public void 获得积分()
    {
        GameMain.Instance.EnterShop();
    }

    /// <summary>
    /// 向右查看下一页按钮
    /// </summary>
    public void 向右滑动()
    {
        pageIndex += 1;
        UpdatePage();
    }

    /// <summary>
    /// 向左查看原来的界面
    /// </summary>
    public void 向左滑动()
    {
        pageIndex -= 1;
        UpdatePage();
    }


    /// <summary>
    /// 用户领取积分奖励
    /// </summary>
    public void 领取积分()
    {

        //如果没有选择就不领取
        if (ToggleIndex != -1)
        {
            T_integralBean nIntegral = SrcFactory.t_integralContainer.GetBean(pageIndex + 1);
            // Reward is a JSON array of [type, count, cardId] triples. For choose-one packages
            // only the selected entry's card id is collected.
            var m_row2 = SimpleJSON.JSON.Parse(nIntegral.Reward);
            var rewardArray = m_row2.AsArray;
            List<int> cardIdList = new List<int>();
            for (int m = 0; m < rewardArray.Count; m++)
            {
                if (nIntegral.Kind == (int)IntegralKind.选 && m != ToggleIndex)
                {
                    continue;
                }
                var item = rewardArray[m].AsArray;
                int cardId = int.Parse(item[2]);
                cardIdList.Add(cardId);
            }

            if (Player.是否转换粉尘(cardIdList))
            {
                string content = LanguageTool.GetTextByKey("卡牌超出上限", Player.计算转换粉尘数量(cardIdList));
                // The dialog has only an OK button, and OK sends the claim; the message shows the
                // dust amount from 计算转换粉尘数量.
                MessageBox.ShowMessage("提示", content, MessageBoxButtonChoice.Ok, 领取积分奖励, null);
            }
            else
            {
                领取积分奖励();
            }
        }
        else
        {
            MessageBox.ShowMessage("提示", "请选择礼包后在领取", MessageBoxButtonChoice.Ok, null, null);
        }
    }

    void 领取积分奖励()
    {
        消息_领取积分礼包 cMsg = new 消息_领取积分礼包();
        // The package id and the chosen slot index are all the server receives.
        cMsg.礼包ID = pageIndex + 1;
        cMsg.选择奖励Index = ToggleIndex;
        待领取ID = cMsg.礼包ID;
        待领取Index = cMsg.选择奖励Index;
        Network.Instance.GSLink.SendMsg(MsgType.C2S_领取积分礼包, cMsg);
    }
    /// <summary>
    /// 生成卡片
    /// </summary>
    /// <param name="integral"></param>
    public void InstanceCard(T_integralBean integral)
    {
        // Every rebuild clears the selection, so changing pages drops an earlier pick.
        ToggleIndex = -1;
        //清空
        for (int i = 0; i < mBoxItems.Count; i++)
        {
            // DestroyImmediate removes the old items at once, before new ones are parented to the
            // same anchors in this call.
            DestroyImmediate(mBoxItems[i]);
        }
        mBoxItems.Clear();
        lsCardBox.Clear();



        //解析Reward
        var m_row2 = SimpleJSON.JSON.Parse(integral.Reward);

        var rewardArray = m_row2.AsArray;
        bool havegang = false;

        // Claimable when points reach Condition. Fixed packages preselect slot 0 and hide toggles;
        // choose-one packages show toggles. Otherwise the button gets the disColor material and is
        // disabled, and havegang stays false, so no toggles appear.
        if (Player.玩家数据.卡包抽取积分 >= integral.Condition)
        {
            //可以领取
            if (integral.Kind == (int)IntegralKind.固定)
            {//固定奖励
                ToggleIndex = 0;
                havegang = false;
                SelectionPromptText.text = LanguageTool.GetTextByKey("领取全部奖励");
            }
            else
            {//选择奖励，生成选框
                havegang = true;
                SelectionPromptText.text = LanguageTool.GetTextByKey("选取一种奖励");
            }
            ButtonImg.material = null;
            领取Btn.enabled = true;
        }
        else
        {
            ButtonImg.material = disColor;
            领取Btn.enabled = false;

            if (integral.Kind == (int)IntegralKind.固定)
            {
                SelectionPromptText.text = LanguageTool.GetTextByKey("领取全部奖励");
            }
            else
            {//选择奖励，生成选框
                SelectionPromptText.text = LanguageTool.GetTextByKey("选取一种奖励");
            }
        }
        for (int i = 0; i < rewardArray.Count; i++)
        {
            var item = rewardArray[i].AsArray;
            int type = int.Parse(item[0]);
            int count = int.Parse(item[1]);
            int cardId = int.Parse(item[2]);

            GameObject go = Instantiate(cardItem);

            // The anchor set depends on the reward count and must cover 1 to 4 entries; with 3
            // rewards, item i goes under ThreeCard[i]. Any other count leaves the item unparented.
            switch (rewardArray.Count)
            {
                case 1:
                    go.transform.SetParent(OneCard[i]);
                    break;
                case 2:
                    go.transform.SetParent(TwoCard[i]);
                    break;
                case 3:
                    go.transform.SetParent(ThreeCard[i]);
                    break;
                case 4:
                    go.transform.SetParent(FourCard[i]);
                    break;
            }
            go.transform.localPosition = Vector3.zero;

            go.transform.localScale = Vector3.one;

            go.SetActive(true);

            CardBoxItem cardBox = go.GetComponent<CardBoxItem>();


            lsCardBox.Add(cardBox);
            mBoxItems.Add(go);

            //生成卡片
            cardBox.显示卡牌(type, count, cardId, havegang, i);
        }
        // Runs after all items exist because it walks lsCardBox.
        更新领取状态(integral);
    }

    /// <summary>
    /// 卡片选择时背后变亮
    /// </summary>
    public void UpdateToogle(int index)
    {
        // ToggleIndex takes the index even when it is -1. Only the slot at index keeps its icon,
        // and only if its toggle is on; every other icon is switched off.
        ToggleIndex = index;
        for (int i = 0; i < lsCardBox.Count; i++)
        {
            lsCardBox[i]._ToggleIcon.SetActive(lsCardBox[i].卡牌勾选框.isOn);
            if (i != index)
            {
                lsCardBox[i]._ToggleIcon.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 拥有积分不同可领取状态
    /// </summary>
    /// <param name="integral"></param>
    private void 更新领取状态(T_integralBean integral)
    {
        if (积分领取奖励.ContainsKey(integral.Id))
        {
            // A claimed package restores the highlight of the recorded choice and swaps the claim
            // button for the claimed marker.
            UpdateToogle(积分领取奖励[integral.Id]);

            已领取.SetActive(true);
            领取按钮.SetActive(false);
        }
        else
        {
            已领取.SetActive(false);
            领取按钮.SetActive(true);
            if (integral.Kind == (int)IntegralKind.选)
            {//选择类型的默认不选择任何卡包
                // An unclaimed choose-one package clears the highlight and sets ToggleIndex to -1;
                // a fixed package keeps ToggleIndex at 0.
                UpdateToogle(-1);
            }
        }
        for (int i = 0; i < lsCardBox.Count; i++)
        {
            // Toggles stop responding once the package id is recorded as claimed.
            lsCardBox[i].卡牌勾选框.enabled = !积分领取奖励.ContainsKey(integral.Id);
        }
    }

}
