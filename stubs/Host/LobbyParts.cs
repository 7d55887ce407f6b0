// Part of the host program that plays the Unity player: what the lobby's mail, notice, head icon and
// test panels hold in the inspector: the mail's text with links, its four reward and card slots, the
// mail row's read and selected sprites, the rows' clicks (mail, notice, head icon), the red dots of
// notices and mails (each its own), the marquee hidden until it plays, and the test panel's input
// labels.
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class LobbyParts
{
    public static void Fill(GameObject main)
    {
        UIEmail mail = main.transform.Find("UIEmail").GetComponent<UIEmail>();
        mail.mEmail_Content = mail.mEmail_Content.gameObject.AddComponent<LinkImageText>();
        mail.mItems = Slots(mail, "Reward");
        mail.mItem_Icons = mail.mItems.Select(s => s.transform.Find("Icon").GetComponent<Image>()).ToArray();
        mail.mItem_Nums = mail.mItems.Select(s => s.transform.Find("Num").GetComponent<Text>()).ToArray();
        mail.mEmailC = Slots(mail, "Card");
        mail.mEmailCard = mail.mEmailC.Select(s => s.AddComponent<UIEmailCard>()).ToArray();
        UIEmailItem row = mail.mEmailItem.AddComponent<UIEmailItem>();
        row.MailStates = new[] { Resources.Load<Sprite>("Sprites/UI/mail_read"), Resources.Load<Sprite>("Sprites/UI/mail_unread") };
        row.MailBack = new[] { Resources.Load<Sprite>("Sprites/UI/mail_bg"), Resources.Load<Sprite>("Sprites/UI/mail_bg_selected") };
        mail.mEmailItem.AddComponent<InspectorClick>().Method = "ClickEmail";
        BroadcastSys notices = main.GetComponent<BroadcastSys>();
        notices.PrefabNoticeItem.AddComponent<InspectorClick>().Method = "OnClick";
        notices.NoticeTipScale = main.transform.Find("NoticeTipScale").gameObject.AddComponent<TweenScale>();
        notices.EmailTipScale = main.transform.Find("EmailTipScale").gameObject.AddComponent<TweenScale>();
        // The red dots and the marquee show when the server's pushes say so.
        notices.NoticeTipScale.gameObject.SetActive(false);
        notices.EmailTipScale.gameObject.SetActive(false);
        notices.broadObj.SetActive(false);
        main.GetComponent<GameMain>().playerHeadIconForm.headList.headItem.gameObject.AddComponent<InspectorClick>().Method = "OnClick";
        playerProperty cheats = main.transform.Find("playerProperty").GetComponent<playerProperty>();
        foreach (Text label in new[] { cheats.TempAddCoinInput, cheats.TempAddDiamondInput, cheats.TempAddCrystalInput })
            label.gameObject.AddComponent<InputField>().textComponent = label;
    }

    /// <summary>Four slots named prefix0..3, hidden until a mail's reward shows in them.</summary>
    static GameObject[] Slots(UIEmail mail, string prefix)
    {
        return Enumerable.Range(0, 4).Select(i =>
        {
            GameObject slot = mail.transform.Find(prefix + i).gameObject;
            slot.SetActive(false);
            return slot;
        }).ToArray();
    }
}

/// <summary>
/// A Button's On Click () entry as the inspector sets it: a click calls the named method of the
/// object's own game scripts (kept by the object's copies).
/// </summary>
public class InspectorClick : MonoBehaviour, IPointerClickHandler
{
    public string Method;

    public void OnPointerClick(PointerEventData data)
    {
        foreach (MonoBehaviour script in GetComponents<MonoBehaviour>().Where(s => s != this))
            script.GetType().GetMethod(Method, BindingFlags.Public | BindingFlags.Instance, null, System.Type.EmptyTypes, null)?.Invoke(script, null);
    }
}
