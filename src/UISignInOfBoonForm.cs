/*
 * Shows the sign-in grid for the player's current round, one item per entry of that round's Reward
 * JSON array, with the first 签到天数 items marked signed. Round and day are cached, so enabling the
 * panel again rebuilds only when either has changed.
 */
using System.Collections.Generic;
using FistNet;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;
using ProtoBuf;

public class UISignInOfBoonForm : MonoBehaviour
{

    private GameObject _PrefabSignItem;
    //签到道具生成位置
    public Transform UpGroupTran;
    public Transform DownGroupTran;

    public Sprite SignInBgSprite;
    public Sprite SignOutBgSprite;
    public Sprite NoSignInBgSprite;
    public Sprite NoSignOutBgSprite;
    public Text SignTitleText;

    private List<UISignItemForm> SignItemList;
    private int _Index;
    private int _Day;

    void Start()
    {
        //加载预设
        _PrefabSignItem = CustomResources.GetPrefabByName("UI/UISignItemForm");
        _Index = Player.玩家数据.签到轮数;
        _Day = Player.玩家数据.签到天数;
        RefreshAward();
    }

    void OnEnable()
    {
        // OnEnable runs before Start on first activation, so a null prefab means Start has not run
        // yet and will do the refresh itself.
        if (_PrefabSignItem == null) return;
        if (_Index != Player.玩家数据.签到轮数 || _Day != Player.玩家数据.签到天数)
        {
            _Index = Player.玩家数据.签到轮数;
            _Day = Player.玩家数据.签到天数;
            RefreshAward();
        }
    }

    public void RefreshAward()
    {
        SignTitleText.text = LanguageTool.GetTextByKey(string.Format("第{0}轮七日签到标题", _Index));
        T_signinBean tempBean = SrcFactory.t_signinContainer.GetBean(_Index);
        JSONArray 每日奖励 = JSONNode.Parse(tempBean.Reward).AsArray;
        // Items are created only on the first call and sized by that array. The first four go
        // under UpGroupTran and the rest under DownGroupTran.
        if (SignItemList == null)
        {
            SignItemList = new List<UISignItemForm>();
            for (int i = 0; i < 每日奖励.Count; i++)
            {
                //实例化预设对象
                GameObject obj = Instantiate(_PrefabSignItem);
                obj.transform.SetParent(i < 4 ? UpGroupTran : DownGroupTran);

                UISignItemForm tempSignItem = obj.GetComponent<UISignItemForm>();
                SignItemList.Add(tempSignItem);
            }
        }
        for (int i = 0; i < SignItemList.Count; i++)
        {
            // With _Day 3, items 0 to 2 get day numbers 1 to 3 and are marked signed; with _Day 0
            // none are.
            if (i <= _Day - 1)
            {
                SignItemList[i].Resfresh(每日奖励[i], i + 1, true);
            }
            else
            {
                SignItemList[i].Resfresh(每日奖励[i], i+1,false);
            }
            SignItemList[i].transform.localScale = Vector2.one;
        }

    }

}
