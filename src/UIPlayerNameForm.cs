/*
 * Shows the player's name, level text and avatar. Start registers a network handler for the
 * server's avatar-change result, which deserializes an id and, when it is not an error code,
 * stores it in Player's data and redraws it. SetPlayerHead looks up the avatar's bean, sizes the
 * sprite and broadcasts that bean to other listeners.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using ProtoBuf;
using FistNet;

public class UIPlayerNameForm : MonoBehaviour {

    public Image playerIcon;
    public Text playerName;
    public Text plyaerLv;


    private void Start()
    {
        Network.注册消息(MsgType.S2C_更换头像结果, OnChangeHead);
        Singleton<EventManager>.Instance.RegisterEventHandle<int>(UIEventDefine.UIChangePlayerLv, OnChangeLv);
    }

    private void OnDestroy()
    {
        Network.注销消息(MsgType.S2C_更换头像结果, OnChangeHead);
        Singleton<EventManager>.Instance.UnRegisterEventHandle<int>(UIEventDefine.UIChangePlayerLv, OnChangeLv);
    }

    private void Update()
    {
    }

    public void SetPlayerName(string name)
    {
        playerName.text = name;
    }

    public void SetPlayerHead(int id)
    {
        // An unknown id gives a null bean, so the sprite, scale and broadcast are all skipped.
        T_headBean bean = SrcFactory.t_headContainer.GetBean(id);
        if(bean != null){
            playerIcon.sprite = CustomResources.GetSpriteByName(bean.CardId.ToString());
            playerIcon.SetNativeSize();
            // Size is read as a percentage after SetNativeSize, so Size 80 gives a uniform scale
            // of 0.8.
            playerIcon.transform.localScale = new Vector3(bean.Size / 100f, bean.Size / 100f, bean.Size / 100f);
            Singleton<EventManager>.Instance.Broadcast<T_headBean>(UIEventDefine.UIChangeHead, bean);
        }
    }

    public void SetPlayerLv(int lv)
    {
        plyaerLv.text = "LV " + lv.ToString();
    }

    public void OnOpenHeadIonc()
    {
        GameMain.Instance.playerHeadIconForm.gameObject.SetActive(true);
        // The form is activated before the refresh, so the list is updated while visible.
        GameMain.Instance.playerHeadIconForm.RefreshPermanentHead();
    }

    public void OnOpenNationalFlag()
    {
        Singleton<EventManager>.Instance.Broadcast(UIEventDefine.UINationalFlagOpen);
    }

    void OnChangeHead(MemoryStream ms)
    {
        // The reply body is a single int: an avatar id, or a negative error code.
        int idx = Serializer.Deserialize<int>(ms);
        switch (idx){
            // Codes -1 and -2 are only logged, so the stored and displayed avatar stay unchanged.
            case -1:
                FLogger.LogError("头像过期");
                break;
            case -2:
                FLogger.LogError("头像未解锁");
                break;
            default:
                Player.玩家数据.头像 = idx;
                SetPlayerHead(idx);
                break;
        }
    }

    void OnChangeLv(int lv){
    }
}
