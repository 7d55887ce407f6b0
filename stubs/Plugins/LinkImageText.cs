// Stand-in for the hyperlink Text script LinkImageText: a Text whose <a href=...> links raise
// onHrefClick. Nothing is hit-tested headless, so a click on the text follows its first link.
using System;
using System.Text.RegularExpressions;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class LinkImageText : Text, IPointerClickHandler
{
    [Serializable]
    public class HrefClickEvent : UnityEvent<string> { }

    public HrefClickEvent onHrefClick { get; } = new HrefClickEvent();

    public void OnPointerClick(PointerEventData eventData)
    {
        Match link = Regex.Match(text, "<a href=[\"']?([^\"'>\\s]+)");
        if (link.Success) onHrefClick.Invoke(link.Groups[1].Value);
    }
}
