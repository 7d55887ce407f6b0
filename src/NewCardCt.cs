/*
 * Animates one card of an opened pack after 初始化 has stored its dCard, new-card flag and dust
 * amount. Start hides every badge and the mask, and Goal enables Act after delay seconds. A click
 * counts only while CPC is idle and this card is CPC.NextCardGo. It then advances CPC and runs
 * 点击后动画, which slides the card to edpos and pops the rarity badge, the 新牌提示 badge and, for
 * positive dust, the mask. The 1-second run also shows CPC's OK and share objects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Text;
 
public class NewCardCt : MonoBehaviour {
    public Vector3 edpos;    // curve final position
    public CardPaskCt CPC;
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
    public bool 是否有梅基buff; 
    public Animator Act;
    /// <summary>
    /// When delay is zero or less, Goal exits at once and never enables Act.
    /// </summary>
    public float delay;
void Start () {
        新牌提示.SetActive(false);
        稀有提示.SetActive(false);
        史诗提示.SetActive(false);
        传说提示.SetActive(false);
        CardMask.SetActive(false);
        StartCoroutine(Goal());
  }
    private IEnumerator Goal()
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
        粉尘= dust;
        CARD.Refresh(cmod.ID,-1);
    }

    void OnMouseDown()
    {
        if (CPC.动画中 || CPC.NextCardGo != this)
            return;
        CPC.NextCard();
        StartCoroutine(点击后动画(0.33333f));
        // After NextCard, NextCardGo is the following card. When that card is Cards[4], it plays
        // at once with the 1-second duration and needs no click of its own.
        if (CPC.NextCardGo == CPC.Cards[4] && CPC.NextCardGo!=null)
        {
            CPC.NextCardGo.StartCoroutine(CPC.NextCardGo.点击后动画(1f));
        }
        
    }

    IEnumerator 点击后动画(float delay)
    {
        Vector3 stpos = transform.localPosition;
        float dt = delay;
        AS.enabled = true;
        while (dt > 0f)
        {
            // t = dt/delay falls from 1 to 0, so the card moves from stpos toward edpos; with
            // delay 0.33333 and dt 0.1667 it is halfway.
            transform.localPosition = Vector3.Slerp(edpos, stpos, dt / delay);
            dt -= Time.deltaTime;
            yield return 0;
        }
        // The loop stops once dt goes below zero, so the last frame can fall short; this line
        // snaps the card exactly to edpos.
        transform.localPosition = edpos;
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
            default:
                break;
        }
        dt = 0.3333f;
        if (delay > 0.9f)
        {
            ShopControl.Instance.isRequesting = false;
            CPC.OK.gameObject.SetActive(true);
            CPC.ShareObj.SetActive(true);
        }
        while (dt > 0f)
        {

            // t = dt*3 falls from about 1 to 0, so each badge shrinks from scale 3 to 1.5 over a
            // third of a second.
            传说提示.transform.localScale = Vector3.one * Mathf.Lerp(1.5f, 3f, dt * 3f);
            稀有提示.transform.localScale = Vector3.one * Mathf.Lerp(1.5f, 3f, dt * 3f);
            史诗提示.transform.localScale = Vector3.one * Mathf.Lerp(1.5f, 3f, dt * 3f);
            dt -= Time.deltaTime;
            yield return 0;
        }
        传说提示.transform.localScale = Vector3.one*1.5f;
        稀有提示.transform.localScale = Vector3.one * 1.5f;
        史诗提示.transform.localScale = Vector3.one * 1.5f;
        新牌提示.gameObject.SetActive(NC);
        dt = 1 / 5f;
        while (dt > 0f)
        {
                新牌提示.transform.localScale = Vector3.one * Mathf.Lerp(1f, 2f, dt * 5f);
            dt -= Time.deltaTime;
            yield return 0;
        }
        新牌提示.transform.localScale = Vector3.one;
        // Only a positive dust amount shows the text and the mask.
        if (粉尘>0)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(粉尘.ToString());
            if (Player.粉尘收益比例>0)
                {
                    sb.Append(Player.显示粉尘文本(粉尘));
                }
            粉尘提示.text = UITool.添加换行符(LanguageTool.GetTextByKey("卡牌超出上限", sb));
            CardMask.SetActive(true);
        }
    }
}
