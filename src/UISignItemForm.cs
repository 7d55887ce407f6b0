/*
 * Shows one day's slot in the check-in panel. Resfresh reads an entry of the form [type, count,
 * card id] and shows one of two things: for card and fixed-piece types, card art with a
 * rarity-coloured frame; for other types, a plain reward icon. It also sets the claimed look.
 * PlayGetAward runs the claim tweens, and SignOnClick shows an explanation that depends on the
 * stored type, id and count.
 */
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;

public class UISignItemForm : MonoBehaviour
{
    //背景
    public Image OutBg;
    public Image InBg;

    /// 物貌
    public Image AwardIcon;
    public Image GetIcon;
    public Text AwardNumText;
    //第几天
    public Text DayIndexText;

    //动画
    public TweenScale OutBgTween;
    public TweenScale GetIconTween;

    //卡牌ID
    private int ID;
    private int _Num;
    private 奖励类型 _AwardType;


    //显示卡牌
    public GameObject CardOrPieceObj;
    //碎片图标
    public Image PieceIcon;
    //框图标
    public Image FrameIcon;
    //卡牌图标
    public Image CardIcon;

    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// Element [2] is read only for the card types; for other types, ID stays 0. When isGet is true
    /// the outer background shows and the claimed icon is at full scale; otherwise the icon's scale
    /// is zero until its tween plays.
    /// </summary>
    public void Resfresh(JSONNode signAward, int day, bool isGet = false)
    {
        ID = 0;
        _AwardType = (奖励类型)signAward[0].AsInt;
        if (_AwardType == 奖励类型.固定卡牌碎片 || _AwardType == 奖励类型.卡牌)
        {
            ID = signAward[2].AsInt;
            CardIcon.sprite = CustomResources.GetSpriteByName(ID.ToString());
            CardIcon.SetNativeSize();
            // Legendary cards get an orange frame, and every other rarity gets a purple one.
            FrameIcon.color = DBtools.GetCardMod(ID).稀有度 == 卡牌稀有度.传说 ? UITool.橙色 : UITool.紫色;
            CardOrPieceObj.gameObject.SetActive(true);
            AwardIcon.enabled = false;
            // The piece overlay is what tells a fixed card piece apart from a whole card.
            PieceIcon.enabled = _AwardType == 奖励类型.固定卡牌碎片 ? true : false;
        }
        else
        {
            CardOrPieceObj.gameObject.SetActive(false);
            AwardIcon.enabled = true;
            AwardIcon.sprite = UITool.获得奖励图标(_AwardType);
            AwardIcon.SetNativeSize();
        }
        _Num = signAward[1].AsInt;
        AwardNumText.text = "X" + signAward[1].AsInt;
        DayIndexText.text = LanguageTool.GetTextByKey(string.Format("第{0}天", day));
        OutBg.enabled = isGet;
        GetIcon.transform.localScale = isGet ? Vector2.one : Vector2.zero;
    }

    /// <summary>
    /// Turns on the outer background and plays both tweens forward from their configured start.
    /// </summary>
    public void PlayGetAward(Sprite OutBgSprite, Sprite InBgSprite)
    {
        OutBg.enabled = true;
        OutBgTween.enabled = true;
        GetIconTween.enabled = true;
        OutBgTween.PlayForward();
        GetIconTween.PlayForward();
    }
	
	/// <summary>
	/// 签到物品提示
	/// </summary>
	public void SignOnClick()
	{
        if (_AwardType == 奖励类型.随机传说卡牌)
        {
            MessageBox.ShowMessage("说明", LanguageTool.GetTextByKey("随机传说卡奖励说明"));
        }
        else if (_AwardType == 奖励类型.随机史诗卡牌)
        {
            MessageBox.ShowMessage("说明", LanguageTool.GetTextByKey("随机史诗卡奖励说明"));
        }

        // The random legendary and random epic types return here after their text box, so only
        // card and fixed-piece types reach the card popup.
        if (_AwardType != 奖励类型.固定卡牌碎片 && _AwardType != 奖励类型.卡牌)
            return;

        MessageBox.显示卡牌的弹窗(ID, (int)_AwardType, _Num, LanguageTool.GetTextByKey("说明"), LanguageTool.GetTextByKey("达成对应条件将获得"), null);
	}
}
