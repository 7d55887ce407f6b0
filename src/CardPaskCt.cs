/*
 * Plays the opening of a five-card pack and hands the cards out one at a time. 初始化 loads the art
 * and the cards, then starts Go. Go waits 0.5 s, fires the "ok" trigger, waits 2 s more and calls
 * Begin, which points NextCardGo at the first card. Each NextCard call moves NextCardGo on, ending
 * at null, and tilts the cards still waiting. OKend returns to the tutorial or the shop and
 * destroys this object.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;


public class CardPaskCt : MonoBehaviour {


    public NewCardCt[] Cards;
    internal NewCardCt NextCardGo;
    private int nextindex = 0;
    public ParticleSystem[] ps;
    /// <summary>
    /// Starts true and is cleared only by Begin, so it stays set through the first 2.5 s of the
    /// burst sequence.
    /// </summary>
    internal bool 动画中 = true;

    public Button OK;

    void Start () {
        foreach (var p in ps)
        {
            p.randomSeed = (uint)UnityEngine.Random.Range(0, 455634);
        }
        OK.onClick.AddListener(OKend);
    }
    
	void OnDisable () {
	    
	}

    /// <summary>
    /// Reads exactly five entries from each array, so the three arrays and Cards must each hold at
    /// least five.
    /// </summary>
    public void 初始化(Sprite 卡包图片, dCard[] 获得卡牌_稀有放后, bool[] 为全新卡牌,int[] 转换粉尘)
    {
        卡包图.sprite=卡包图片;
        卡包图.enabled = true;
        for (int i = 0; i < 5; i++)
        {
            Cards[i].初始化(获得卡牌_稀有放后[i], 为全新卡牌[i],转换粉尘[i]);
        }
        StartCoroutine(Go());//卡包爆开动画
    }
    IEnumerator Go()
    {
        yield return new WaitForSeconds(0.5f);
        nwa.SetTrigger("ok");
        yield return new WaitForSeconds(2f);
        Begin();
    }

    /// <summary>
    /// nextindex is raised before MoveNc starts, so the tilt already skips the card just taken.
    /// Once nextindex reaches Cards.Length, NextCardGo becomes null.
    /// </summary>
    internal void NextCard()
    {
        nextindex++;
        StartCoroutine(MoveNc());
        if (nextindex >= Cards.Length)
        {
            NextCardGo = null;
            return;
        }
        NextCardGo = Cards[nextindex];
    }

    /// <summary>
    /// Each waiting card eases to a pose 4 degrees nearer upright. On the first frame it sits 1
    /// degree short of that pose (dt 0.2 times 5), and the gap shrinks with dt. The last loops snap
    /// the waiting cards to that pose, then the taken ones and the next one to take to upright.
    /// </summary>
    IEnumerator MoveNc()
    {
        Quaternion[] qa = new Quaternion[5], qae = new Quaternion[5];
        for (int i = nextindex; i < 5; i++)
        {
            qa[i] = Cards[i].transform.localRotation;
            qae[i] = Quaternion.RotateTowards(qa[i], Quaternion.identity, 4);
        }
        float dt = 0.2f;
        while (dt > 0)
        {
            for (int i = nextindex; i < 5; i++)
            {
                Cards[i].transform.localRotation = Quaternion.RotateTowards(qae[i], qa[i], dt * 5);
            }
            dt -= Time.deltaTime;
            yield return 0;
        }
        for (int i = nextindex; i < 5; i++)
            Cards[i].transform.localRotation = qae[i];
        for (int i = 0; i <= nextindex && i < Cards.Length; i++)
            Cards[i].transform.localRotation = Quaternion.identity;
    }

    void Begin()
    {
        动画中 = false;
        NextCardGo = Cards[0];
    }
    public void OKend()
    {
        if (Guide.Instance != null && GameMain.iNewPlayerStep == 8)
        {
            GameMain.Instance.GameMainCanvasObj.SetActive(true);
            ShopControl.Instance.ShopCanvas.gameObject.SetActive(false);
            ShopControl.Instance.CameraObj.SetActive(false);
            ShopControl.Instance.OpenPackCanvasObj.SetActive(false);

            ScenePVE.Instance.CanvasPVE.gameObject.SetActive(true);
            Guide.Instance.新手引导(新手引导阶段.PVE奖励结算);
                       
        }
        else
        {

            ShopControl.Instance.FinishOpenPack();
            EventManager.Instance.Broadcast(UIEventDefine.UICardUnlockHint);
        }

        Destroy(this.gameObject);
       
    }
    public GameObject ShareObj;//分享对象
    //绑定分享FB
    public void ShareToFB()
    {
        GameMain.Instance.ShareFB();//默认分享抽卡
    }
    public SpriteRenderer 卡包图;
    public Animator nwa;
}
