/*
 * Draws one row of the mailbox list from mailData and passes clicks to UIEmail. ShowEmail sets the
 * read icon, shows the attachment marker only while an attachment is unclaimed, and sets the
 * title. UpdateState swaps the background between the normal and the selected sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using FistNet;

public class UIEmailItem : MonoBehaviour
{
    public Image ItemState;
    public Image Itemlift;
    public Text ItemTitle;
    public Image ItemBack;
    public Button MailBtn;
    public MailData mailData;

    public Sprite[] MailStates;
    public Sprite[] MailBack;
    public void UpdateState(bool 正在查看)
    {
        ItemBack.sprite = 正在查看 ? MailBack[1] : MailBack[0];
    }

    public void ShowEmail()
    {
        // MailStates[0] is the read look and MailStates[1] the unread one.
        ItemState.sprite = mailData.已读 ? MailStates[0] : MailStates[1];
        var itemState = SimpleJSON.JSON.Parse(mailData.附件);
        if (itemState == null)
        {
            Itemlift.gameObject.SetActive(false);
        }
        else
        {
            Itemlift.gameObject.SetActive(!mailData.已领取);
        }
        ItemTitle.text = LanguageTool.parseLanguage(mailData.标题);
    }
    public void ClickEmail()
    {
        UIEmail.Instance.MainItemClick(mailData.邮件id);
    }


    char[] trimChars = { '"' };
}
