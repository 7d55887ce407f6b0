/*
 * Static entry points for every pop-up. Each call creates or reuses a prefab held by the scene
 * instance and passes the content and callbacks to that prefab's own component. It then keeps the
 * component in a static field so other code can reach the latest box. Awake must have run first,
 * because every call reads its prefabs through _instance. Plain and card boxes are created fresh
 * each time, while the award and go-to boxes are created once and then reused.
 */
using UnityEngine;
using UnityEngine.UI;
using FistNet;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;
using FistNet;

/// <summary>
/// 消息框总集
/// </summary>
public class MessageBox : MonoBehaviour
{
    [SerializeField]
    private GameObject MessageBoxPrefab;
    [SerializeField]
    private GameObject MessageAwardPrefab;
    [SerializeField]
    private GameObject BonusMessageBoxPrefab;
    /// <summary>
    /// 用于显示卡牌信息
    /// </summary>
    [SerializeField]
    private GameObject CardInfoPrefab;
    /// <summary>
    /// 用于显示前往某界面弹窗
    /// </summary>
    [SerializeField]
    private GameObject UIMessagGoFacePrefab;
    /// <summary>
    /// Shared open flag. ShowMessage and the card pop-up set it true, and MessageBoxWin and
    /// MessageAwardBox clear it when they close.
    /// </summary>
    public static bool isShow = false;
    /// <summary>
    /// Holds the cancel button of the most recently opened plain message box.
    /// </summary>
    public Button cancel;
    public static MessageBoxWin winBox;
    public static MessageAwardBox AwardBox;
    public static BonusMessageBox BonusBox; 
    public static CardInfoMessbox CardInfoBox;
    public static UIMessagGoFaceForm GoFaceBox;
    private static MessageBox _instance = null;
    public static MessageBox Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new MessageBox();
            }
            return _instance;
        }
    }
    void Start()
    {

    }

    void Awake()
    {
        // The scene instance registers itself here, and every static Show method reads its
        // serialized prefabs through this reference.
        _instance = this;
    }

    public static void ShowMessage(string titleInfo, string messageInfo, MessageBoxButtonChoice mode = MessageBoxButtonChoice.Ok, UnityAction onOkEvent = null, UnityAction onCancelEvent = null)
    {

        GameObject Obj = Instantiate(_instance.MessageBoxPrefab) as GameObject;
        Obj.transform.localScale = Vector3.zero;
        winBox = Obj.GetComponent<MessageBoxWin>();
        _instance.cancel = winBox.cancelBtn;
        // Content and callbacks are set before the box is activated. The box's Start, which adds
        // its closing listeners, therefore runs after the caller's listeners are in place.
        winBox.ShowMessage(titleInfo, messageInfo, mode, onOkEvent, onCancelEvent);
        Obj.SetActive(true);
        isShow = true;
    }

    public static void ShowMessage(string titleInfo, string messageInfo, 奖励类型 awardType, int awardNum, UnityAction onOkEvent = null)
    {
        GameObject Obj = Instantiate(_instance.MessageBoxPrefab) as GameObject;
        Obj.transform.localScale = Vector3.zero;  
        AwardBox = Obj.GetComponent<MessageAwardBox>();
        Obj.SetActive(true);
        isShow = true;
    }

    public static void 显示卡牌的弹窗(int cardId, int cardType, int cardNum, string titleInfo = null, string content = null, UnityAction onOkEvent = null)
    {
        GameObject Obj = Instantiate(_instance.CardInfoPrefab) as GameObject;
        Obj.transform.localScale = Vector3.zero;
        CardInfoBox = Obj.GetComponent<CardInfoMessbox>();
        CardInfoBox.ShowMessage(cardId, cardType, cardNum, titleInfo, content, onOkEvent);
        Obj.SetActive(true);
        isShow = true;
    }


    
    /// <summary>
    /// 显示服务器维护原因
    /// </summary>
    /// <returns></returns>
    internal IEnumerator 显示服务器维护原因()
    {
        // The loading indicator covers only the download. It ends as soon as the request
        // completes, whether or not the request failed.
        MessageTipControl.Instance.BeginLoading();
        // Downloads error.txt from the update address. A failed request shows a fixed connection
        // message; otherwise the downloaded text is shown, and pressing OK calls
        // Network.Instance.ReLogin.
        using (WWW W = new WWW(NetworkSystem.me.文件更新下载地址 + "error.txt"))
        {
            yield return W;
            MessageTipControl.Instance.EndLoading();
            if (W.error != null)
            {
                MessageBox.ShowMessage("提示", "无法连接服务器", MessageBoxButtonChoice.Ok, null, null);
            }
            else
            {
                MessageBox.ShowMessage("提示", W.text, MessageBoxButtonChoice.Ok, Network.Instance.ReLogin, null);
            }
        }
        // The login screen is shown right away if a Title instance exists, without waiting for the
        // message box to close.
        if (Title.Instance)
        {
            Title.Instance.ShowLogin();
        }

    }

    /// <summary>
    /// 显示描述弹窗，会越过UIMask
    /// </summary>
    /// <param name="奖励类型列表"></param>
    /// <param name="奖励数量列表"></param>
    /// <param name="OkEvent"></param>
    public static void 显示奖励类型弹窗(List<int> 奖励类型列表, List<int> 奖励数量列表, UnityAction OkEvent = null)
    {
        GameObject Obj = Instantiate(_instance.BonusMessageBoxPrefab) as GameObject;
        Obj.transform.localScale = Vector3.zero;
        BonusBox = Obj.GetComponent<BonusMessageBox>();
        BonusBox.奖励类型列表 = 奖励类型列表;
        BonusBox.奖励数量列表 = 奖励数量列表;
        // The optional callback is added straight to OkBtn, alongside any listeners the box
        // already has.
        if (OkEvent != null)
        {
            BonusBox.OkBtn.onClick.AddListener(OkEvent);
        }
        BonusBox.显示奖励弹窗();
    }
    /// <summary>
    /// 显示奖励弹窗
    /// </summary>
    /// <param name="results">中奖表ID</param>
    /// <param name="InfoStrs">描述</param>
    public static void 显示奖励(List<领取结果> results, List<string> InfoStrs = null, UnityAction OkEvent = null, bool isBuff = false)
    {
        // An award box that already exists is reactivated and restarted from its first result
        // instead of creating another.
        if (AwardBox != null)
        {
            AwardBox.gameObject.SetActive(true);
            AwardBox.ShowAward(results, InfoStrs, OkEvent, isBuff);
            return;
        }

        GameObject Obj = Instantiate(_instance.MessageAwardPrefab) as GameObject;
        Obj.transform.localScale = Vector3.one;
        AwardBox = Obj.GetComponent<MessageAwardBox>();
        AwardBox.ShowAward(results, InfoStrs, OkEvent, isBuff);
    }
    /// <summary>
    ///  显示通用前往弹窗
    /// </summary>
    /// <param name="infoStr"></param>
    /// <param name="OkEvent"></param>
    public static void 显示前往弹窗(string infoStr, UnityAction OkEvent)
    {
        // Only one go-to form is ever created, and it is reused afterwards. Its ShowAward clears
        // the previous go listener, so callbacks do not pile up across calls.
        if (GoFaceBox == null)
        {
            GoFaceBox = UITool.生成对象(_instance.UIMessagGoFacePrefab, null).GetComponent<UIMessagGoFaceForm>();
        }
        GoFaceBox.gameObject.SetActive(true);
        GoFaceBox.ShowAward(infoStr, OkEvent);
    }

}
