/*
 * Runs the mailbox panel. Start registers the list and claim handlers and asks the server for the
 * mail list. Each list or delete then goes through UpdateItem, which sorts mMailData, rebuilds the
 * id lookup and one row per mail, and selects the first mail. MainItemClick fills the detail pane,
 * marks the mail read, reports the view to the server and parses its attachment JSON into reward
 * slots. Claim and delete actions store a mode (1 for the selected mail, 2 for all) before acting.
 * The claim mode is read when the server's claim result arrives, while deletions are applied
 * locally at once.
 */
using FistNet;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class UIEmail : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; UIEmailItem rows call back into this panel through Instance.
    /// </summary>
    static UIEmail _Instance = null;
    /// <summary>
    /// Working mail list; GetAllEmail replaces it, and UpdateItem and the delete paths sort and
    /// trim it in place.
    /// </summary>
    List<MailData> mMailData = new List<MailData>();
    /// <summary>
    /// Id-to-mail lookup rebuilt from mMailData by UpdateItem; all detail and claim code reads
    /// mails through it by id.
    /// </summary>
    Dictionary<long, MailData> m_dicMailData = new Dictionary<long, MailData>();
    public Text mEmail_Content;
    public Text mEmail_Title;
    public Text mEmail_Addresser;
    public Text mEmail_Time;
    /// <summary>
    /// Item reward slots, indexed in parallel with mItem_Icons and mItem_Nums; MainItemClick fills
    /// indexes 0 to 3, so each array needs four entries.
    /// </summary>
    public GameObject[] mItems;
    public Image[] mItem_Icons;
    public Text[] mItem_Nums;
    /// <summary>
    /// Card slots share indexes with the item slots: slot i shows either an item in mItems[i] or a
    /// card in mEmailC[i] and mEmailCard[i].
    /// </summary>
    public GameObject[] mEmailC;
    public UIEmailCard[] mEmailCard;
    public Transform EmailTran;
    public GameObject mEmailItem;
    public Delegate ItemClick;
    public GameObject DelectBtn, RecBtn; //删除按钮
    public GameObject MailRewardRecevied;//邮件已领取图片
    /// <summary>
    /// Row objects made by UpdateItem, kept so the next rebuild can destroy them.
    /// </summary>
    List<GameObject> Objs = new List<GameObject>();

    //rect
    public RectTransform scrollTrans;
    public RectTransform scrollTransContent;
    //无邮件显示
    public GameObject LeftUnEmail;
    public GameObject RightUnEmail;
    public GameObject UnEmailTitle;

    //邮件轮播图
    public BonusMessageBox aReward;

    //主动删除邮件
    private long SelectMailID = 0;
    //已发送领取请求的邮件
    private long 领取中MailID;
    //领取类型
    private int 邮件领取方式 = 0;
    /// <summary>
    /// Delete mode read by 删除邮件结果: 1 removes the selected mail, 2 removes every mail with no
    /// attachment or an already claimed one, and 0 removes nothing.
    /// </summary>
    private int 邮件删除方式 = 0;

    //存储每一项邮件
    //可以方便查找body信息
    Dictionary<long, UIEmailItem> m_dicMailItem = new Dictionary<long, UIEmailItem>();

    char[] trimChars = { '"' };

    public static UIEmail Instance
    {
        get
        {
            return _Instance;
        }
    }
    void Awake()
    {
        _Instance = this;
    }

    public Canvas EmailCanvas;

    void Start()
    {
        Network.注册消息(FistNet.MsgType.S2C_发送邮件列表, GetAllEmail);
        Network.注册消息(FistNet.MsgType.S2C_领取附件结果, GetEmailReward);
        // Both handlers are registered before the request is sent, so the reply reaches
        // GetAllEmail.
        Network.Instance.GSLink.SendMsg<int>(FistNet.MsgType.C2S_请求邮件列表, 0);
        // 获取点击事件
        LinkImageText linkImageText = mEmail_Content.GetComponent<LinkImageText>();
        // Links in the mail body open in the system browser through onClickURL.
        linkImageText.onHrefClick.AddListener(onClickURL);
    }

    private void onClickURL(string url)
    {
        Application.OpenURL(url);
    }


    /// <summary>
    /// 领取附件奖励
    /// </summary>
    /// <param name="ms"></param>
    public void GetEmailReward(MemoryStream ms)
    {
        // On success the rewards go to the player and are shown. The mail named by 领取中MailID is
        // marked claimed, the buttons and icons are reset from the selected mail, and 显示邮件奖励
        // updates the rows by the stored claim mode. Any other result changes nothing.
        var dataArray = ProtoBuf.Serializer.Deserialize<消息_领取邮件附件结果>(ms);

        switch (dataArray.结果)
        {
            case FistNet.GetAttachtResult.Suc:
                Player.获取奖励(dataArray.领取结果列表);

                // The popup is skipped when the server sends no reward list.
                if (dataArray.领取结果列表 != null)
                {
                    MessageBox.显示奖励(dataArray.领取结果列表);
                }
                m_dicMailData[领取中MailID].已领取 = true;
                // DelectBtn shows only once the mail is claimed, RecBtn only while it is not.
                DelectBtn.SetActive(m_dicMailData[SelectMailID].已领取);
                RecBtn.SetActive(!m_dicMailData[SelectMailID].已领取);
                是否已经领取物品.SetActive(!m_dicMailData[SelectMailID].已领取);
                已领取图标.SetActive(m_dicMailData[SelectMailID].已领取);
                显示邮件奖励();
                break;
            case FistNet.GetAttachtResult.Failed_Unknown:
            default:
                break;
        }
    }

    /// <summary>
    /// 显示邮件 附带 显示奖励
    /// </summary>
    void 显示邮件奖励()
    {
        List<MailData> lsMailData = new List<MailData>();
        // Mode 1 (Rec_Email) marks only 领取中MailID claimed, on both the data and its row. Mode 2
        // (RecAll) marks every mail and redraws every row. Any other mode leaves the rows as they
        // are.
        switch (邮件领取方式)
        {
            case 1:
                m_dicMailData[领取中MailID].已领取 = true;
                m_dicMailItem[领取中MailID].mailData.已领取 = true;
                m_dicMailItem[领取中MailID].ShowEmail();
                lsMailData.Add(m_dicMailData[领取中MailID]);
                break;
            case 2:
                foreach (var item in m_dicMailData.Values)
                {
                    item.已领取 = true;
                }
                foreach (var item in m_dicMailItem.Values)
                {
                    item.mailData.已领取 = true;
                    item.ShowEmail();
                }
                lsMailData = mMailData;
                break;
        }
    }

    /// <summary>
    /// Collects the type and count of each non-card attachment entry of the given mails into
    /// parallel lists, so lsType[k] and lsNum[k] describe one reward, and shows them in one popup.
    /// Example: 附件 [[1,100],[2,5,301]] adds type 1 with count 100 and skips the three-element card
    /// entry.
    /// </summary>
    void ShowReward(List<MailData> lsMailData)
    {
        List<int> lsType = new List<int>();
        List<int> lsNum = new List<int>();
        for (int i = 0; i < lsMailData.Count; i++)
        {
            // A null parse means the mail has no attachment and adds nothing.
            var itemState = SimpleJSON.JSON.Parse(lsMailData[i].附件);

            if (itemState != null)
            {
                var 附件列表 = itemState.AsArray;
                int j = 0;
                for (; j < 附件列表.Count; j++)
                {
                    var 奖励 = 附件列表[j].AsArray;

                    if (奖励.Count == 3)
                    {
                        continue;
                    }
                    lsType.Add(int.Parse(奖励[0]));
                    lsNum.Add(int.Parse(奖励[1]));
                }
            }
        }

        MessageBox.显示奖励类型弹窗(lsType, lsNum);
    }

    /// <summary>
    /// 获取所有邮件列表
    /// </summary>
    /// <param name="ms"></param>
    public void GetAllEmail(MemoryStream ms)
    {
        // The server list replaces the local one outright, and UpdateItem then rebuilds rows and
        // selects the first mail.
        List<MailData> Mails = ProtoBuf.Serializer.Deserialize<List<MailData>>(ms);

        mMailData = Mails;
        m_dicMailData.Clear();
        UpdateItem();
    }

    /// <summary>
    /// 显示邮件
    /// </summary>
    public void ShowEmail()
    {
        // UpdateItem runs on every open so the rows match the current local data.
        EmailCanvas.gameObject.SetActive(true);
        UpdateItem();
    }

    /// <summary>
    /// Maps a reward slot index to the card reward shown there; MainItemClick fills it for card
    /// slots only, and EMailBtnClick reads it.
    /// </summary>
    Dictionary<int, 邮件奖励> 邮件卡牌奖励列表 = new Dictionary<int, 邮件奖励>();

    public void EMailBtnClick(int index)
    {
        // Clicks on slots that hold plain items find no entry and do nothing.
        if (邮件卡牌奖励列表.ContainsKey(index))
        {
            MessageBox.显示卡牌的弹窗(邮件卡牌奖励列表[index].cardId, 邮件卡牌奖励列表[index].type, 邮件卡牌奖励列表[index].num);
        }
    }

    public void DelectAll()
    {
        // The local list is trimmed right after sending, without waiting for a server reply.
        Network.Instance.GSLink.SendMsg<int>(FistNet.MsgType.C2S_删除邮件, 0);
        邮件删除方式 = 2;
        删除邮件结果();
    }

    public void RecAll()
    {
        // Only the mode is stored here; the rows change when the claim result reaches
        // GetEmailReward.
        Network.Instance.GSLink.SendMsg<int>(FistNet.MsgType.C2S_领取邮件, 0);
        邮件领取方式 = 2;
    }

    public void Delect_Email()
    {
        Network.Instance.GSLink.SendMsg<long>(FistNet.MsgType.C2S_删除邮件, SelectMailID);
        邮件删除方式 = 1;
        删除邮件结果();
    }


    public void Rec_Email()
    {
        // The request's mail id is stored apart from SelectMailID, which changes whenever another
        // mail is clicked before the reply.
        领取中MailID = SelectMailID;
        Network.Instance.GSLink.SendMsg<long>(FistNet.MsgType.C2S_领取邮件, SelectMailID);
        邮件领取方式 = 1;
    }


    /// <summary>
    /// 删除邮件结果
    /// </summary>
    void 删除邮件结果()
    {
        switch (邮件删除方式)
        {
            case 1:
                //删除这封邮件
                MailData delMail = new MailData();
                // Scans every mail, so if ids repeat, only the last match is removed.
                for (int i = 0; i < mMailData.Count; i++)
                {
                    if (mMailData[i].邮件id == SelectMailID)
                    {
                        delMail = mMailData[i];
                    }
                }
                mMailData.Remove(delMail);
                break;
            case 2:
                List<MailData> deleteDatas = new List<MailData>();
                //删掉无附件邮件
                for (int i = 0; i < mMailData.Count; i++)
                {
                    var itemState = SimpleJSON.JSON.Parse(mMailData[i].附件);

                    //将无数据加入删除
                    if (itemState == null)
                    {
                        deleteDatas.Add(mMailData[i]);
                        continue;
                    }
                    else if (mMailData[i].已领取 == true)
                    {
                        deleteDatas.Add(mMailData[i]);
                    }
                }
                for (int i = 0; i < deleteDatas.Count; i++)
                {
                    mMailData.Remove(deleteDatas[i]);
                }

                // The notice shows every time mode 2 runs, even when nothing was removed.
                MessageBox.ShowMessage("提示", "一键删除只能删除无附件邮件", MessageBoxButtonChoice.Ok, null);
                break;
            default:
                break;
        }
        // Every delete path ends in a full rebuild, which also selects the new first mail.
        UpdateItem();
    }



    public void SortItem()
    {
    }

    public void SortReward()
    {
    }


    /// <summary>
    /// 关闭邮件
    /// </summary>
    public void CloseEmail()
    {
        EmailCanvas.gameObject.SetActive(false);
    }

    /// <summary>
    /// 更新邮箱条目
    /// </summary>
    public void UpdateItem()
    {
        try
        {
            // Mails without attachments count as claimed, so they sort below mail that still holds
            // rewards.
            for (int i = 0; i < mMailData.Count; i++)
            {
                var itemState = SimpleJSON.JSON.Parse(mMailData[i].附件);
                if (itemState == null)
                {
                    mMailData[i].已领取 = true;
                }
            }

            // EmailSortFunc puts unclaimed mail first, then unread, then the newest.
            mMailData.Sort(new EmailSortFunc());

            m_dicMailData.Clear();
            for (int i = 0; i < mMailData.Count; i++)
            {
                // When ids repeat, the first mail in sorted order keeps the entry.
                if (!m_dicMailData.ContainsKey(mMailData[i].邮件id))
                {
                    m_dicMailData.Add(mMailData[i].邮件id, mMailData[i]);
                }
            }


            //删除所有Item
            for (int i = 0; i < Objs.Count; i++)
            {
                // Old rows are destroyed and both row collections cleared, so no id can point at a
                // destroyed row.
                Destroy(Objs[i]);
            }
            Objs.Clear();
            m_dicMailItem.Clear();

            for (int i = 0; i < mMailData.Count; i++)
            {
                GameObject obj = Instantiate(mEmailItem);
                obj.transform.SetParent(scrollTrans);
                // SetParent keeps world space by default, so the scale is reset to one after
                // reparenting.
                obj.transform.localScale = Vector3.one;
                UIEmailItem mailItem = obj.GetComponent<UIEmailItem>();
                mailItem.mailData = mMailData[i];
                Objs.Add(obj);

                mailItem.ShowEmail();

                if (!m_dicMailItem.ContainsKey(mMailData[i].邮件id))
                {
                    m_dicMailItem.Add(mMailData[i].邮件id, mailItem);
                }

            }
            // Scrolls the list back to the top after each rebuild.
            scrollTrans.anchoredPosition = new Vector2(scrollTrans.anchoredPosition.x, 0);
            if (mMailData.Count != 0)
            {
                // Selecting the first mail also sends a view request and marks it read.
                MainItemClick(mMailData[0].邮件id);
                ShowNullEmail(false);
            }
            else
            {
                //没有邮件
                ShowNullEmail(true);
            }
        }
        catch (Exception e)
        {
            // Exceptions during the rebuild are only logged, which can leave the list partly
            // built.
            Debug.LogError(" UIEmail   " + e.ToString());
        }
    }

    public GameObject 是否已经领取物品;
    public GameObject 已领取图标;

    /// <summary>
    /// Shows mail mailId in the detail pane; the id must be in both m_dicMailData and
    /// m_dicMailItem, or the lookups throw.
    /// </summary>
    public void MainItemClick(long mailId)
    {


        //重置滑动条的位置让它移动到上方
        mEmail_Content.transform.localPosition = new Vector3(
            mEmail_Content.transform.localPosition.x,
            0,
            mEmail_Content.transform.localPosition.z
            );
        // All slots are hidden first so slots from the mail shown before do not stay visible.
        for (int i = 0; i < mItems.Length; i++)
        {
            mItems[i].SetActive(false);
        }
        for (int i = 0; i < mEmailC.Length; i++)
        {
            mEmailC[i].SetActive(false);
        }
        foreach (var item in m_dicMailItem.Values)
        {
            if (mailId == item.mailData.邮件id)
            {
                item.UpdateState(true);
            }
            else
            {
                item.UpdateState(false);
            }
        }
        邮件卡牌奖励列表.Clear();

        SelectMailID = mailId;
        // The server is told the mail was viewed each time it is selected, including the automatic
        // selection after every rebuild.
        Network.Instance.GSLink.SendMsg<long>(FistNet.MsgType.C2S_查看邮件, mailId);

        mEmail_Content.text = LanguageTool.parseLanguage(m_dicMailData[mailId].主体);
        mEmail_Title.text = LanguageTool.parseLanguage(m_dicMailData[mailId].标题);
        mEmail_Addresser.text = LanguageTool.GetTextByKey("发件人") + ":" + m_dicMailData[mailId].发送者;
        // Shows the expiry date as yyyy-MM-dd followed by localized text.
        mEmail_Time.text = m_dicMailData[mailId].过期时间.ToString("yyyy-MM-dd")
            + LanguageTool.GetTextByKey("删除邮件");

        // The read flag is set locally, so the row redraws with the read icon without a new list.
        m_dicMailData[mailId].已读 = true;
        m_dicMailItem[mailId].ShowEmail();//刷新读取状态

        //设置附件
        var itemState = SimpleJSON.JSON.Parse(m_dicMailData[mailId].附件);

        if (itemState == null)
        {
            DelectBtn.SetActive(true);
            RecBtn.SetActive(false);
            是否已经领取物品.SetActive(false);
            已领取图标.SetActive(false);
        }
        else
        {
            int 卡牌数量 = 0;
            List<邮件奖励> Rewards = new List<邮件奖励>();
            var 附件列表 = itemState.AsArray;
            // Each entry is [type, count] or [type, count, cardId], and a three-element entry is a
            // card. Example: [[1,100],[5,1,301]] gives an item slot of type 1 with X100 and a card
            // slot for card 301.
            for (int i = 0; i < 附件列表.Count; i++)
            {
                var 奖励 = 附件列表[i].AsArray;
                邮件奖励 ItemInfo = new 邮件奖励();
                if (奖励.Count == 3)
                {
                    卡牌数量++;
                    ItemInfo.cardId = int.Parse(奖励[2]);
                }
                ItemInfo.type = int.Parse(奖励[0]);
                ItemInfo.num = int.Parse(奖励[1]);
                Rewards.Add(ItemInfo);
            }
            // At most four rewards are shown; later entries are parsed but get no slot.
            int count = Rewards.Count > 4 ? 4 : Rewards.Count;
            for (int i = 0; i < count; i++)
            {
                // cardId stays 0 for two-element entries, so 0 picks the plain item slot.
                if (Rewards[i].cardId == 0)
                {
                    mItems[i].SetActive(true);
                    SetIcon((奖励类型)Rewards[i].type, Rewards[i].num, i);
                }
                else
                {
                    mEmailC[i].SetActive(true);
                    mEmailCard[i].ShowCard(Rewards[i].type, Rewards[i].num, Rewards[i].cardId);
                    邮件卡牌奖励列表.Add(i, Rewards[i]);
                }

            }


            // Same button rules as after a claim: delete only once claimed, claim only while
            // unclaimed.
            DelectBtn.SetActive(m_dicMailData[mailId].已领取);
            RecBtn.SetActive(!m_dicMailData[mailId].已领取);
            是否已经领取物品.SetActive(!m_dicMailData[SelectMailID].已领取);
            已领取图标.SetActive(m_dicMailData[SelectMailID].已领取);
        }


    }

    public void SetIcon(奖励类型 类型, int num, int index)
    {
        mItem_Icons[index].sprite = UITool.获得奖励图标(类型);
        // The count is shown as X followed by the number, for example X100.
        mItem_Nums[index].text = "X" + num.ToString();
    }

    /// <summary>
    /// 没有邮件 显示无奖励 img
    /// </summary>
    /// <param name="isShow"></param>
    void ShowNullEmail(bool isShow)
    {
        // True hides both panes and shows only the empty-mailbox title; false does the reverse.
        UnEmailTitle.SetActive(isShow);
        LeftUnEmail.SetActive(!isShow);
        RightUnEmail.SetActive(!isShow);
    }
}
/// <summary>
/// One parsed attachment entry; cardId stays 0 unless the entry had a third element.
/// </summary>
internal class 邮件奖励
{
    public int type;
    public int num;
    public int cardId; //是否是卡牌
}
public class EmailSortFunc : IComparer<MailData>
{
    /// <summary>
    /// Orders unclaimed before claimed, then unread before read, then the later 创建时间 first; when
    /// only one side is null, that side sorts first. Example: an unread unclaimed mail comes before
    /// a read unclaimed one, and both come before any claimed mail whatever their times.
    /// </summary>
    public int Compare(MailData x, MailData y)
    {
        if (x == null && y == null)
        {
            return 1;
        }
        if (x == null)
        {
            return -1;
        }
        if (y == null)
        {
            return 1;
        }

        if (x.已领取 && !y.已领取)
        {
            return 1;
        }
        if (!x.已领取 && y.已领取)
        {
            return -1;
        }


        if (x.已读 && !y.已读)
        {
            return 1;
        }
        if (!x.已读 && y.已读)
        {
            return -1;
        }

        if (x.创建时间 > y.创建时间)
        {
            return -1;
        }
        if (x.创建时间 < y.创建时间)
        {
            return 1;
        }
        return 0;
    }
}
internal class 邮件内容
{
    public string key;
    public string value;
}
