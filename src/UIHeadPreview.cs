/*
 * Shows the details of one avatar item: its sprite, how long it can be used, how it is unlocked,
 * and a use button that asks the server to switch to it. OnRefreshHeadPreview binds the item,
 * directly from the list or through the UIRefreshHeadPreview event the list broadcasts. Update
 * then rewrites the usage-period text every frame from the bound item's data, and OnUseHead sends
 * the change request for whichever item is bound.
 */
using FistNet;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 头像预览
/// </summary>
public class UIHeadPreview : MonoBehaviour 
{
    /// <summary>
    /// 使用期限
    /// </summary>
    public Text serviceLife;
    /// <summary>
    /// 获取条件
    /// </summary>
    public Text condition;
    /// <summary>
    /// 头像图片
    /// </summary>
    public Image headIcon;
    /// <summary>
    /// 使用按钮
    /// </summary>
    public Button useButton;
    /// <summary>
    /// 使用按钮颜色
    /// </summary>
    public Image useButtonImage;
    /// <summary>
    /// 变灰
    /// </summary>
    public Material disColor;

    /// <summary>
    /// Item currently previewed; null after a refresh that got no item or config, which stops
    /// Update from writing text.
    /// </summary>
    private UIHeadItem headItem;
	/// <summary>
	/// Listens for UIRefreshHeadPreview, the same event the list uses to move its check box, and
	/// for LoginOut.
	/// </summary>
	private void Start () 
	{
        Singleton<EventManager>.Instance.RegisterEventHandle<UIHeadItem>(UIEventDefine.UIRefreshHeadPreview, OnRefreshHeadPreview);
        FOTEventDispatch.RegisterEvent(EventType.LoginOut, OnConnect);
	}

    /// <summary>
    /// On logout only the preview handler is removed; the LoginOut registration itself is removed
    /// in OnDestroy.
    /// </summary>
    private void OnConnect(object ob)
    {
        Singleton<EventManager>.Instance.UnRegisterEventHandle<UIHeadItem>(UIEventDefine.UIRefreshHeadPreview, OnRefreshHeadPreview);
    }

    private void OnDestroy()
    {
        Singleton<EventManager>.Instance.UnRegisterEventHandle<UIHeadItem>(UIEventDefine.UIRefreshHeadPreview, OnRefreshHeadPreview);
        FOTEventDispatch.UnregisterEvent(EventType.LoginOut, OnConnect);
    }

    private void Update()
    {
        // The usage text is rebuilt every frame, so text derived from the stored time stays
        // current while the item is shown.
        if (headItem !=null)
        {
            int time = TimeUtils.ConvertDateTimeInt(headItem.Data.dateTime);

            // Unowned avatars show the config's period: a negative LimitTime means permanent,
            // otherwise LimitTime days, so 7 gives the 使用期限 text, two spaces, 7 and the 天 text.
            if (!headItem.Data.isHave)
            {
                if (headItem.CfgInfo.LimitTime < 0)
                {
                    serviceLife.text = LanguageTool.GetTextByKey("使用期限") + "  " + LanguageTool.GetTextByKey("永久");
                }
                else
                {
                    serviceLife.text = LanguageTool.GetTextByKey("使用期限") + "  " + headItem.CfgInfo.LimitTime.ToString() + LanguageTool.GetTextByKey("天");
                }
            }
            else if ( headItem.Data.isPermanent)
            {
                // Owned and permanent shows the permanent text; owned and timed shows
                // TimeUtils.SplitTimeMinutes applied to the stored expiry time.
                serviceLife.text = LanguageTool.GetTextByKey("使用期限") + "  " + LanguageTool.GetTextByKey("永久");


            }
            else
            {
                
                serviceLife.text = LanguageTool.GetTextByKey("使用期限") + "  " + TimeUtils.SplitTimeMinutes(headItem.Data.dateTime);
            }
        }
    }

    /// <summary>
    /// 刷新头像预览
    /// </summary>
    /// <param name="item"></param>
    public void OnRefreshHeadPreview(UIHeadItem item)
    {
        if (item != null && item.CfgInfo !=null)
        {
            headItem = item;
            headIcon.sprite = CustomResources.GetSpriteByName(item.CfgInfo.CardId.ToString());
            headIcon.SetNativeSize();
            // The sprite, named by the config's CardId, is shown at native size and then scaled by
            // the config Size as a percentage: Size 80 gives a scale of 0.8.
            headIcon.transform.localScale = new Vector3(item.CfgInfo.Size / 100f, item.CfgInfo.Size / 100f, item.CfgInfo.Size / 100f);
         
            // Only owned avatars can be used; unowned ones get the disColor material to grey the
            // button.
            if (item.Data.isHave)
            {
                useButton.interactable = true;
                useButtonImage.material = null;
            }
            else
            {
                useButton.interactable = false;
                useButtonImage.material = disColor;
            }
            condition.text = string.Empty;
            
            string originalText =LanguageTool.GetTextByKey("获取条件");
            string title = LanguageTool.GetTextByKey(item.CfgInfo.Unlock_txt);
            // Unlock is a JSON array whose first element is a condition code and second an
            // argument; title is a format string for that argument, prefixed with two spaces, and
            // the result fills the first placeholder of the 获取条件 text.
            JSONNode unlockNode = JSON.Parse(item.CfgInfo.Unlock);
            if (unlockNode !=null)
            {
                JSONArray unlock = unlockNode.AsArray;
                if (unlock !=null)
                {
                    // Code 1 reads the argument as a card id and shows that card's localized name,
                    // keyed Name plus the card ID; codes 2, 3, 4, 9, 10, 14 and 15 localize the
                    // argument itself; codes 5 to 8 and 11 to 13 show the title alone; other codes
                    // leave the condition text empty.
                    if (int.Parse(unlock[0]) == 1)
                    {
                        dCard_Unit data = GameDatas.Cards_Dic[int.Parse(unlock[1])] as dCard_Unit;
                        condition.text = string.Format(originalText, string.Format("  " + title, LanguageTool.GetTextByKey("Name" + data.ID)));
                    }
                    else if (int.Parse(unlock[0]) == 2)
                    {
                        condition.text = string.Format(originalText, string.Format("  " + title, LanguageTool.GetTextByKey(unlock[1])));
                    }
                    else if (int.Parse(unlock[0]) == 3)
                    {
                        condition.text = string.Format(originalText, string.Format("  " + title, LanguageTool.GetTextByKey(unlock[1])));
                    }
                    else if (int.Parse(unlock[0]) == 4)
                    {
                        condition.text = string.Format(originalText, string.Format("  " + title, LanguageTool.GetTextByKey(unlock[1])));
                    }
                    else if (int.Parse(unlock[0]) == 5)
                    {
                        condition.text = string.Format(originalText, string.Format("  " + title));
                    }
                    else if (int.Parse(unlock[0]) == 6)
                    {
                        condition.text = string.Format(originalText, string.Format("  " + title));
                    }
                    else if (int.Parse(unlock[0]) == 7)
                    {
                        condition.text = string.Format(originalText, string.Format("  " + title));
                    }
                    else if (int.Parse(unlock[0]) == 8)
                    {
                        condition.text = string.Format(originalText, string.Format("  " + title));
                    }
                    else if (int.Parse(unlock[0]) == 9)
                    {
                        condition.text = string.Format(originalText, string.Format("  " + title, LanguageTool.GetTextByKey(unlock[1])));
                    }
                    else if (int.Parse(unlock[0]) == 10)
                    {
                        condition.text = string.Format(originalText, string.Format("  " + title, LanguageTool.GetTextByKey(unlock[1])));
                    }
                    else if (int.Parse(unlock[0]) == 11)
                    {
                        condition.text = string.Format(originalText, string.Format("  " + title));
                    }
                    else if (int.Parse(unlock[0]) == 12)
                    {
                        condition.text = string.Format(originalText, string.Format("  " + title));
                    }
                    else if (int.Parse(unlock[0]) == 13)
                    {
                        condition.text = string.Format(originalText, string.Format("  " + title));
                    }
                    else if (int.Parse(unlock[0]) == 14)
                    {
                        condition.text = string.Format(originalText, string.Format("  " + title, LanguageTool.GetTextByKey(unlock[1])));
                    }
                    else if (int.Parse(unlock[0]) == 15)
                    {
                        condition.text = string.Format(originalText, string.Format("  " + title, LanguageTool.GetTextByKey(unlock[1])));
                    }
                    
                }
                
            }            

        }
        else
        {
            // Without an item or config the panel is cleared and the use button disabled, which
            // keeps OnUseHead from running with no bound item.
            headItem = null;
            useButton.interactable = false;
            useButtonImage.material = disColor;
            headIcon.sprite = null;
            serviceLife.text = string.Empty;
            condition.text = string.Empty;
        }
    }
    /// <summary>
    /// 使用按钮
    /// </summary>
    public void OnUseHead()
    {
        // Sends the bound avatar's config id with C2S_更换头像; the button is only interactable while
        // an owned item with a config is bound.
        Network.Instance.GSLink.SendMsg(MsgType.C2S_更换头像, headItem.CfgInfo.Id);
    }
}
