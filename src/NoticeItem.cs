/*
 * Fills one notice list row from a notice record and colours it by read state, which is looked up
 * in the player's list of viewed notice IDs. Refresh stores the ID and the record that 更新状态 and
 * OnClick use later, so Refresh must run before them.
 */
using UnityEngine;
using UnityEngine.UI;
using FistNet;

public class NoticeItem : MonoBehaviour
{

    public Text 公告标题;
    public Text 公告时间;
    public Image 奖品Icon;
    public Image Bg;
    public Sprite 未读Bg;
    public Sprite 已读Bg;
    public Text 读取状态;
    int 公告ID;
    FistNet.Notice _NoticeInfo;
    /// <summary>
    /// 设置单项信息
    /// </summary>
    /// <param name="info"></param>
    public void Refresh(FistNet.Notice info)
    {
        公告ID = info.ID;
        _NoticeInfo = info;
        // Prize types not listed here keep whatever sprite the icon already had.
        switch (info.奖品类型)
        {
            case 公告奖品类型.金币:
                奖品Icon.sprite = CustomResources.GetSpriteByName("UI/img_gold");
                break;
            case 公告奖品类型.粉尘:
                奖品Icon.sprite = CustomResources.GetSpriteByName("UI/shop_img_fenchen");
                break;
            case 公告奖品类型.体力:
                奖品Icon.sprite = CustomResources.GetSpriteByName("UI/warmap_img_power");
                break;
            case 公告奖品类型.卡牌:
                奖品Icon.sprite = CustomResources.GetSpriteByName("UI/zk");
                break;
        }

        // A language not listed here leaves the previous title text in place.
        switch (ClientSetting.Language)
        {
            case LanguageEnum.Language_CN:
                公告标题.text = info.中文标题;
                break;
            case LanguageEnum.Language_EN:
                公告标题.text = info.英文标题;
                break;
            case LanguageEnum.Language_DE:
                公告标题.text = info.德文标题;
                break;
            case LanguageEnum.Language_FR:
                公告标题.text = info.法文标题;
                break;
            case LanguageEnum.Language_RU:
                公告标题.text = info.俄文标题;
                break;
        }
        // The publish time is converted to the device's local time before it is formatted.
        公告时间.text = info.发布时间.ToLocalTime().ToString();
        更新状态();

        // Rows that were hidden are switched on once they hold data.
        if (this.gameObject != null && this.gameObject.activeInHierarchy == false)
        {
            this.gameObject.SetActive(true);
        }
    }
    public void 更新状态()
    {
        // A missing viewed list counts as unread. The method can be called again after a notice is
        // viewed to repaint the row.
        if (Player.玩家数据.已查看公告 != null && Player.玩家数据.已查看公告.Contains(公告ID))
        {
            Bg.sprite = 已读Bg;
            读取状态.text = LanguageTool.GetTextByKey("已读");
            读取状态.color = UITool.公告已读;
            公告标题.color = UITool.公告已读;
            公告时间.color = UITool.公告已读;
        }
        else
        {
            Bg.sprite = 未读Bg;
            读取状态.text = LanguageTool.GetTextByKey("未读");
            读取状态.color = UITool.未读;
            公告标题.color = UITool.公告未读;
            公告时间.color = UITool.公告未读;
        }
    }

    void Start()
    {

    }

    public void OnClick()
    {
        // Passes the row itself along with the notice to BroadcastSys.
        BroadcastSys.Instance.显示公告信息(_NoticeInfo, this);
    }
}
