/*
 * Routes the avatar picker's controls to its headList. Four category toggles each set the list's
 * HeadType filter, and the haveHead toggle broadcasts its state through the EventManager. Callers
 * outside this class reach the list only through pass-through methods for initialising,
 * refreshing, activating and expiring avatars.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPlayerHeadIconForm:MonoBehaviour {

    public Toggle allButton;
    public Toggle cardButton;
    public Toggle matchButton;
    public Toggle specialButton;
    public Toggle haveHead;

    public Button closButton;

    public UIHeadPreview headPreview;
    public UIHeadList headList;

    private void Start()
    {
        // Listeners are added only once, in Start, so the toggles drive the list only after this
        // component has started, and they are never removed.
        allButton.onValueChanged.AddListener(OnChangeAllHead);
        cardButton.onValueChanged.AddListener(OnChangeCardHead);
        matchButton.onValueChanged.AddListener(OnChangeMatchHead);
        specialButton.onValueChanged.AddListener(OnChangeSpecialHead);
        haveHead.onValueChanged.AddListener(OnHaveHead);
    }

    private void Update()
    {
    }

    public void OnClose()
    {
        gameObject.SetActive(false);
    }

    public void InitHeadIcon()
    {
        headList.InitHeadIcon();
    }

    public void RefreshPermanentHead()
    {
        headList.RefreshPermanentHead();
    }

    public void OnActivateHead(消息_激活头像 msg)
    {
        headList.OnActivateHead(msg);
    }

    public void OnBeOverdueHead(int msg)
    {
        headList.OnBeOverdueHead(msg);
    }

    void OnChangeAllHead(bool check)
    {
        // onValueChanged fires for both on and off, so only selecting a category changes the
        // filter, and leaving one does not.
        if(check){
            headList.OnChangeHeadType(HeadType.AllIcon);
        }
    }

    void OnChangeCardHead(bool check)
    {
        if (check){
            headList.OnChangeHeadType(HeadType.CardIcon);
        }
    }

    void OnChangeMatchHead(bool check)
    {
        if (check){
            headList.OnChangeHeadType(HeadType.MatchIcon);
        }
    }

    void OnChangeSpecialHead(bool check)
    {
        if (check){
            headList.OnChangeHeadType(HeadType.SpecialIcon);
        }
    }

    void OnHaveHead(bool check)
    {
        // Unlike the category toggles, this one passes both true and false, and goes to the
        // EventManager rather than to headList.
        Singleton<EventManager>.Instance.Broadcast(UIEventDefine.UIHaveHead, check);
    }
}
