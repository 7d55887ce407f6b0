/*
 * Runs the shop screen. Awake stores this component as the shared instance and registers the
 * pack-purchase and timed-refresh server messages. Start fits the background to the screen,
 * selects tab 0 and hides the canvas until Show is called. A successful purchase reply updates the
 * pack counters, swaps the shop for the pack-opening canvas, and passes the new-card flags and
 * dust values to the pack prefab. FinishOpenPack reverses those canvas changes. Update turns the
 * stored refresh time into the countdown text in RefreshInfo.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using ProtoBuf;
using FistNet;
using System;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class ShopControl : MonoBehaviour
{
    public Button backBtn;

    public Canvas ShopCanvas;

    public Text 金币Text;

    public Text 粉尘Text;

    public Text 钻石Text;

    public Button[] BtnLength;

    public GameObject[] AreaLength;

    public SpriteRenderer cardBg;

    private static ShopControl _Instance = null;

    public GameObject cardPackPrefab;	//卡包物体

    /// <summary>
    /// Returns the component stored by Awake; when nothing has been stored yet, it builds one with
    /// new.
    /// </summary>
    public static ShopControl Instance
    {
        get
        {
            if (_Instance == null)
                _Instance = new ShopControl();
            return ShopControl._Instance;
        }
    }

    /// <summary>
    /// Set by BuyPackCallback when the PVE canvas was visible at purchase time, so FinishOpenPack
    /// turns that canvas back on.
    /// </summary>
    bool isInPve = false;

    public GameObject OpenPackCanvasObj;

    public GameObject CameraObj;

    public GameObject CardPaskCtPrefab;

    public List<PayItem> payItemList = new List<PayItem>();

    private Sprite mBuyPackSprite;	//买卡包时  的卡包图片

    Vector2 beginPos = new Vector2();

    public RectTransform PayRectTrans;

    public Text textCardPackName;

    public Text textCardPackInfo;

    GameObject m_UIGetFragmentForm;

    public Sprite BtnUpSprite;

    public Sprite BtnDownSprite;

    /// <summary>
    /// Cleared when handling a purchase reply throws.
    /// </summary>
    [HideInInspector]
    public bool isRequesting;

    void Awake()
    {
        // Stored before anything else so that Instance calls made during scene start return this
        // component and not the getter's fallback.
        _Instance = this;
        // Registers the handlers before asking for the refresh time, so the reply to that request
        // has a handler.
        NetworkInit();
    }

    void Start()
    {
        // Seeds the countdown from the locally stored binary time; RefreshShopTime replaces it
        // once the server answers.
        localTime = DateTime.FromBinary(Player.玩家数据.商店自动刷新时间).ToLocalTime();
        if (cardBg != null)
        {
            // Target width-to-height ratio. On a wider screen, such as a ratio of 2.0, only x is
            // stretched: 100*(2.0/1.7777778, 1, 1) ≈ (112.5, 100, 1). On a narrower screen it uses
            // 100*(1, target/current, 1).
            float target = 1.7777778f;
            float current = (float)Screen.currentResolution.width / Screen.currentResolution.height;
            cardBg.transform.localScale = (current > target) ? (100 * new Vector3(current / target, 1, 1)) : (100 * new Vector3(1, target / current, 1));
        }

        beginPos = PayRectTrans.anchoredPosition;

        // Resets to tab 0 before hiding the canvas, so the shop always reopens on the first tab.
        区域显示(0);
        ShopCanvas.gameObject.SetActive(false);
        // Paired with the unregister in OnDestroy, so the currency event never reaches a destroyed
        // component.
        Singleton<EventManager>.Instance.RegisterEventHandle(UIEventDefine.UICurrency_Refresh, 刷新金币);
    }

    void OnDestroy()
    {
        Singleton<EventManager>.Instance.UnRegisterEventHandle(UIEventDefine.UICurrency_Refresh, 刷新金币);
    }

    public void Show()
    {
        刷新金币();
        this.ShopCanvas.gameObject.SetActive(true);
        区域显示(0);
        //开始新手引导
        if (GameMain.iNewPlayerStep == 7 && Guide.Instance != null)
        {
            Guide.Instance.新手引导(6);
        }
    }

    #region 获取金币.钻石.战力    
    //界面刷新金币
    public void 刷新金币()
    {
        金币Text.text = Player.玩家数据.金钱.ToString();
        粉尘Text.text = Player.玩家数据.粉尘.ToString();
        钻石Text.text = Player.玩家数据.钻石.ToString();
    }
    #endregion

    #region 界面显示操作
    //返回按钮
    public void BackOnClick()
    {
        ShopCanvas.gameObject.SetActive(false);

        WorldMap.Instance.Refresh();
    }

    //商店区域选择界面显示
    public void 区域显示(int index)
    {
        // BtnLength and AreaLength are parallel arrays, so every button index needs a matching
        // area. The selected index gets the pressed sprite and an active area, and every other
        // index gets the raised sprite and a hidden area.
        for (int j = 0; j < BtnLength.Length; j++)
        {
            if (index == j)
            {
                BtnLength[j].image.sprite = this.BtnDownSprite;
                AreaLength[j].SetActive(true);
                // Only tab 0 rebuilds the pack items and asks the server for today's purchase
                // counts; this class does not handle the reply.
                if (index == 0 && PackShop.Instance != null)
                {
                    PackShop.Instance.InitShopItem();
                    Network.Instance.GSLink.SendMsg<int>(MsgType.C2S_请求购买卡包次数, 0);
                }
            }
            else
            {
                BtnLength[j].image.sprite = this.BtnUpSprite;
                AreaLength[j].SetActive(false);
            }
        }
    }
    #endregion

    /// <summary>
    /// Acts only for index 0 and reads PackShop from the first tab button; other indexes do
    /// nothing.
    /// </summary>
    public void RefreshCardPackage(int index)
    {
        if (index == 0)
        {
            PackShop PackShopObj = BtnLength[0].GetComponent<PackShop>();
            if (PackShopObj != null)
            {
                PackShopObj.RefreshCardPackage();
            }
        }
    }

    /// <summary>
    /// 点击结束按钮
    /// </summary>
    public void FinishOpenPack()
    {
        // Restores the main, shop and camera states that BuyPackCallback changed when it opened
        // the pack.
        GameMain.Instance.GameMainCanvasObj.SetActive(true);

        this.ShopCanvas.gameObject.SetActive(true);
        CameraObj.SetActive(false);
        OpenPackCanvasObj.SetActive(false);

        bool show = false;
        // For Type 1, the pack count must equal Value exactly: with Value 10, the prompt appears
        // only after the tenth pack. For Type 5, a level at or above Value shows it after every
        // pack.
        T_functionBean fBean = SrcFactory.t_functionContainer.GetBean((int)CardsOtherShop.Instance.function);
        if (fBean != null)
        {
            if (fBean.Type == 1)
            {
                //累计玩家开包数量
                if (Player.玩家数据.开包数量 == fBean.Value)
                {
                    show = true;
                }
            }
            else if (fBean.Type == 5)
            {
                //玩家等级
                if (Player.玩家数据.等级 >= fBean.Value)
                {
                    show = true;
                }

            }

        }


        if (show)
        {

            if (CardsOtherShop.Instance.tween != null)
            {
                CardsOtherShop.Instance.tween.enabled = true;
            }
            // Confirming switches to tab 3 and opens CardsOtherShop; cancelling only closes the
            // box.
            MessageBox.ShowMessage("提示", "恭喜你！开启了神秘黑市，是否前往查看？",
                 MessageBoxButtonChoice.OkAndCancel, delegate
                 {
                     区域显示(3);
                     CardsOtherShop.Instance.Show();
                 });
        }
        if (isInPve)
        {
            ScenePVE.Instance.CanvasPVE.gameObject.SetActive(true);
            isInPve = false;
        }


    }


    //网络初始化
    private void NetworkInit()
    {
        Network.注册消息(MsgType.S2C_购买卡包结果, BuyPackCallback);
        Network.注册消息(MsgType.S2C_商店按时自动刷新, RefreshShopTime);
        Network.Instance.GSLink.SendMsg<int>(MsgType.C2S_请求商店刷新时间, 1);
    }

    IEnumerator RefreshPackRect()
    {
        yield return new WaitForSeconds(0.3f);
    }

    public void BuyPackCallback(MemoryStream ms)
    {
        try
        {
            // During guide step 8, the guide overlay is hidden and step 9 is saved under the
            // account-prefixed key.
            if (GameMain.iNewPlayerStep == 8 && Guide.Instance != null)
            {
                Guide.Instance.Main.SetActive(false);
                PlayerPrefs.SetInt(ClientSetting.Account + "NewPlayerStep", 9);
            }
            // A failed deserialisation falls into the catch below, which shows a generic failure.
            消息_购买卡包结果 消息 = Serializer.Deserialize<消息_购买卡包结果>(ms);
            // The loading tip and the opening flag are cleared before the result is read, so every
            // outcome unblocks the UI.
            MessageTipControl.Instance.EndLoading();
            CardPack.isOpening = false;
            switch (消息.结果)
            {
                case 购买卡包结果枚举.成功抽包:
                    // The daily paid count takes the server's value, while 卡包抽取次数 is counted
                    // locally: an ID with no entry starts at 1.
                    if (Player.玩家数据.每天卡包付费抽取次数.ContainsKey(消息.购买卡包ID))
                    {
                        Player.玩家数据.每天卡包付费抽取次数[消息.购买卡包ID] = 消息.本日付费购买此卡包次数;
                    }
                    else
                    {
                        Player.玩家数据.每天卡包付费抽取次数.Add(消息.购买卡包ID, 消息.本日付费购买此卡包次数);
                    }

                    if (Player.玩家数据.卡包抽取次数.ContainsKey(消息.购买卡包ID))
                    {
                        Player.玩家数据.卡包抽取次数[消息.购买卡包ID]++;
                    }
                    else
                    {
                        Player.玩家数据.卡包抽取次数.Add(消息.购买卡包ID, 1);
                    }

                    //玩家开包数量加1
                    Player.玩家数据.开包数量 += 1;

                    // Cards are resolved into a fixed five-slot array in the order the server sent
                    // them.
                    dCard[] cardsData = new dCard[5];
                    for (int i = 0; i < 消息.cardPack.Count; i++)
                    {
                        cardsData[i] = DBtools.GetCardMod(消息.cardPack[i]);
                    }

                    // The prefab is parented under the opening canvas and its scale and position
                    // are reset, so it sits at the canvas origin at unit size.
                    GameObject packObj = GameObject.Instantiate(CardPaskCtPrefab);
                    //隐藏						界面
                    GameMain.Instance.GameMainCanvasObj.SetActive(false);

                    packObj.transform.SetParent(OpenPackCanvasObj.transform);
                    packObj.transform.localScale = Vector3.one;
                    packObj.transform.localPosition = Vector3.zero;
                    CardPaskCt 卡包控制 = packObj.GetComponent<CardPaskCt>();

                    this.ShopCanvas.gameObject.SetActive(false);

                    //打开卡包摄像机
                    CameraObj.SetActive(true);

                    if (ScenePVE.Instance.CanvasPVE.gameObject.activeInHierarchy)
                    {
                        ScenePVE.Instance.CanvasPVE.gameObject.SetActive(false);
                        isInPve = true;
                    }

                    OpenPackCanvasObj.SetActive(true);
                    // Score is added and currency is deducted locally only when a current pack is
                    // set, and the deduction needs a currency type of zero or more.
                    if (当前购买卡包 != null)
                    {
                        Player.玩家数据.卡包抽取积分 += 当前购买卡包.cardBean.Mark;
                        if (当前购买卡包.currencuType >= 0)
                        {
                            CurrencyUtil.UsePlayerCurrent(当前购买卡包.currencuType, 当前购买卡包.curCost);
                        }
                    }
                    //临时创建 卡包的样式
                    mBuyPackSprite = 当前购买卡包 != null ? CustomResources.GetSpriteByName("Shop/" + 当前购买卡包.cardBean.ExtractPic) : null;
                    // C# evaluates arguments left to right, so the new-card flags are computed
                    // from the owned list before 计算转换粉尘 grants the cards.
                    卡包控制.初始化(mBuyPackSprite, cardsData, 计算是否为新卡(消息.cardPack), 计算转换粉尘(cardsData));

                    刷新金币();
                    //重新计算战力
                    if (WarMap.Instance != null)
                    {
                        WarMap.Instance.刷新金币();
                    }

                    //刷新卡包界面
                    RefreshCardPackage(0);

                    break;
                // Failure results only show a message and leave every canvas as it was.
                case 购买卡包结果枚举.金币不足:
                    MessageBox.ShowMessage("提示", "抱歉，您的金币不足", MessageBoxButtonChoice.Ok, null);
                    break;
                case 购买卡包结果枚举.钻石不足:
                    MessageBox.ShowMessage("提示", "抱歉，您的钻石不足", MessageBoxButtonChoice.Ok, null);
                    break;
                case 购买卡包结果枚举.该卡包已卖完:
                    MessageBox.ShowMessage("提示", "抱歉，该卡包已售完", MessageBoxButtonChoice.Ok, null);
                    break;
                case 购买卡包结果枚举.该卡包未解锁:
                    MessageBox.ShowMessage("提示", "抱歉，该卡包未解锁", MessageBoxButtonChoice.Ok, null);
                    break;
                case 购买卡包结果枚举.次数不正确:
                    MessageBox.ShowMessage("提示", "抱歉，数据错误，请重启游戏", MessageBoxButtonChoice.Ok, null);
                    break;

            }
        }
        catch (Exception)
        {
            isRequesting = false;
            MessageBox.ShowMessage("提示", "购买卡包失败", MessageBoxButtonChoice.Ok, null);
        }
    }






    /// <summary>
    /// 计算是否为崭新的卡
    /// </summary>
    private bool[] 计算是否为新卡(List<int> CardList)
    {
        // All five flags start false, and a null list returns them unchanged. Each ID not in 拥有卡牌
        // is flagged and appended to 新卡列表. An unowned ID that appears twice in one pack is flagged
        // and appended twice, because 拥有卡牌 is not updated here.
        bool[] isNewCard = new bool[5];

        if (CardList == null)
            return isNewCard;
        for (int i = 0; i < CardList.Count; i++)
        {
            if (!Player.玩家数据.拥有卡牌.Contains(CardList[i]))
            {
                isNewCard[i] = true;
                Player.玩家数据.新卡列表.Add(CardList[i]);
            }
        }

        return isNewCard;
    }

    /// <summary>
    /// 计算转换出的粉尘值
    /// </summary>
    private int[] 计算转换粉尘(dCard[] Cards)
    {
        int[] slivery = new int[5];
        for (int i = 0; i < Cards.Length; i++)
        {
            // A card becomes dust if it is a legendary the player already owns, or if 拥有卡牌 already
            // holds at least three copies of it. For example, a common with three owned copies
            // gives the dust price for its rarity; one with two owned copies is granted as a card.
            if ((Cards[i].稀有度 == 卡牌稀有度.传说 && Player.玩家数据.拥有卡牌.Contains(Cards[i].ID))
                || Player.玩家数据.拥有卡牌.FindAll((s) => { return s == Cards[i].ID; }).Count >= 3)
            {
                slivery[i] = GameDatas.clientGameData.粉尘转换价格.Get((int)Cards[i].稀有度);
                Player.增加粉尘(slivery[i]);
            }
            else
            {
                Player.获得卡牌(Cards[i].ID, 1);   //向玩家卡包中增加卡牌			
            }
        }

        return slivery;
    }

    /// <summary>
    /// 展开描述 
    /// </summary>
    public void ShowDesc(string titleName, string info, Sprite sprite = null)
    {
        TitleText.text = titleName;
        InfoText.text = UITool.添加换行符(info);

        if (sprite != null)
        {
            BgImage.sprite = sprite;
            BgImage.SetNativeSize();
            BgImage.enabled = true;
        }
        else
        {
            BgImage.enabled = false;
        }
        DescObj.SetActive(true);
    }

    /// <summary>
    /// Listeners are cleared before adding, so repeated calls replace the handlers instead of
    /// stacking them.
    /// </summary>
    public void ShowRefreshBox(string text, UnityAction OkEvent, UnityAction<bool> boolAction)
    {
        RefreshBoxText.text = text;
        RefreshBoxObj.SetActive(true);
        RefreshConfirmBtn.onClick.RemoveAllListeners();
        RefreshConfirmBtn.onClick.AddListener(OkEvent);
        RefreshToggle.onValueChanged.RemoveAllListeners();
        RefreshToggle.onValueChanged.AddListener(boolAction);
    }

    /// <summary>
    /// BuyPackCallback reads this for the pack image, the score gain and the currency cost.
    /// </summary>
    public PackStruc 当前购买卡包;

    public GameObject Getcard;

    public static int 战斗力;

    public Text TitleText;

    public Text InfoText;

    public Image BgImage;

    public GameObject DescObj;

    public bool isOpenPack;

    public RectTransform BgRect;

    private DateTime localTime;

    private int _nTime;

    /// <summary>
    /// Static, so other screens can read the countdown text without a reference to this component.
    /// </summary>
    public static string RefreshInfo;

    public GameObject RefreshBoxObj;

    public Text RefreshBoxText;

    public Toggle RefreshToggle;

    public Button RefreshConfirmBtn;
    /// <summary>
    /// The server pushes a new refresh time, which restarts the countdown.
    /// </summary>
    public void RefreshShopTime(MemoryStream ms)
    {
        localTime = Serializer.Deserialize<System.DateTime>(ms).ToLocalTime();
    }

    void Update()
    {
        // Seconds left until the refresh time, for example 90 gives UITool.dateTime(90). Once the
        // time has passed, RefreshInfo keeps its last value.
        _nTime = (int)(localTime - DateTime.Now).TotalSeconds;
        if (_nTime > 0)
        {
            RefreshInfo = UITool.dateTime(_nTime);
        }
    }
}
