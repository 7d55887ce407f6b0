/*
 * The UI events of EventManager (its Enum-keyed overloads). Payloads: UIChangePlayerLv int,
 * UIHaveHead bool, UIChangeHead T_headBean, SendGift 消息_领取礼包结果, UIRefreshHeadPreview
 * UIHeadItem; the others have none.
 */
public enum UIEventDefine
{
    UIChangePlayerLv,
    UICardUnlockHint,
    UICurrency_Refresh,
    UIHaveHead,
    UIChangeHead,
    UINationalFlagOpen,
    UISignIn_Refresh,
    GetMonthCardRefresh,
    SendGift,
    UIRefreshHeadPreview,
    Boon_Tip,
}
