/*
 * Animates one revealed card. 初始化 stores the card, whether it is new and its dust value. 播放卡牌动画
 * starts the move to edpos and the delayed Animator. It only runs once GetCard has cleared 动画中,
 * and isGot keeps it to a single run. After the move, the new-card mark and rarity badge appear,
 * dust overflow is shown if any, and GetCard's OK button is finally revealed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class NewCardAward : MonoBehaviour {
    public Vector3 edpos;
    public GetCard getCard;
    public GameObject 新牌提示;
    public GameObject 稀有提示;
    public GameObject 史诗提示;
    public GameObject 传说提示;
    public GameObject CardMask;
    public Text 粉尘提示;
    public CardCommon CARD;

    bool NC;

    internal dCard Mod;

    int 粉尘;

    public AudioSource AS;

    public bool isGot;

    public Animator Act;

    public float delay;
    /// <summary>
    /// If delay is not positive the coroutine ends at once, and the Animator stays disabled.
    /// </summary>
    IEnumerator Goal()
    {
        if (delay > 0)
        {
            yield return new WaitForSeconds(delay);

        }
        else
        {
            yield break;
        }
        Act.enabled = true;
    }

    public void 初始化(dCard cmod, bool newcard, int dust)
    {

        Mod = cmod;
        NC = newcard;
        粉尘 = dust;
        CARD.Refresh(cmod.ID, -1);

    }

    void Start()
    {

        isGot = false;
        新牌提示.SetActive(false);
        稀有提示.SetActive(false);
        史诗提示.SetActive(false);
        传说提示.SetActive(false);
        CardMask.SetActive(false);

    }

    /// <summary>
    /// Both guards make repeated calls do nothing: one before GetCard finishes its intro, the other
    /// after the first play.
    /// </summary>
    public void 播放卡牌动画()
    {
        if (getCard.动画中)
        {
            return;
        }
        if (isGot)
        {
            return;
        }
        StartCoroutine(Goal());
        StartCoroutine(点击后动画(0.33333f));
    }


    IEnumerator 点击后动画(float delay)
    {
        isGot = true;
        Vector3 stpos = transform.localPosition;
        float dt = delay;
        AS.enabled = true;

        while (dt > 0)
        {
            // dt / delay runs from 1 down to 0, so the card moves from its starting spot toward
            // edpos and is then snapped there exactly.
            transform.localPosition = Vector3.Slerp(edpos, stpos, dt / delay);
            dt -= Time.deltaTime;
            yield return 0;
        }
        transform.localPosition = edpos;
        新牌提示.SetActive(NC);

        switch (Mod.稀有度)
        {
            case 卡牌稀有度.传说:
                传说提示.SetActive(true);
                break;
            case 卡牌稀有度.史诗:
                史诗提示.SetActive(true);
                break;
            case 卡牌稀有度.稀有:
                稀有提示.SetActive(true);
                break;
            default: break;
        }
        dt= 0.3333f;

        // The OK button and shop request flag are only touched here when the move lasted longer
        // than 0.9 seconds.
        if (delay > 0.9f) {
            ShopControl.Instance.isRequesting = false;
            getCard.OK.gameObject.SetActive(true);
        }

        while (dt > 0) {
            // dt * 3 goes from about 1 to 0, so each badge shrinks from 3 to 1.5 times its size in
            // about a third of a second.
            传说提示.transform.localScale =  Vector3.one *Mathf.Lerp(1.5f,3f,dt*3);
            稀有提示.transform.localScale =  Vector3.one *Mathf.Lerp(1.5f,3f,dt*3);
            史诗提示.transform.localScale =  Vector3.one *Mathf.Lerp(1.5f,3f,dt*3);
            dt-=Time.deltaTime;
            yield return 0;
        }

        传说提示.transform.localScale = Vector3.one * 1.5f;
        稀有提示.transform.localScale = Vector3.one * 1.5f;
        史诗提示.transform.localScale = Vector3.one * 1.5f;
        if (粉尘 > 0)
        {
            System.Text.StringBuilder bufDust = new System.Text.StringBuilder();
            bufDust.Append(粉尘);
            // Players with that paid item see the bonus in brackets, rounded up; e.g. 100 dust at
            // ratio 0.5 shows "100(50)".
            if(Player.玩家数据.付费次数.ContainsKey(付费类型枚举.梅基的幻术盒))
            {
                bufDust.Append("(").Append(Mathf.CeilToInt((float)(GameDatas.clientGameData.梅基幻术盒粉尘加成比例 * 粉尘))).Append(")");
            }
            粉尘提示.text = System.Text.RegularExpressions.Regex.Unescape("卡牌超出上限\n转换为粉尘" + UITool.添加颜色("79FF2CFF", bufDust.ToString()));
               
            CardMask.SetActive(true);
        } 
        yield return new WaitForSeconds(0.5f);
        getCard.ShowBtn();
    }
}
