/*
 * Shows a card drawn from a pack. 初始化 sets the pack image and hands the card to NewCardAward, then
 * Go waits one second, fires the "ok" trigger and waits two more. Begin then clears 动画中 and starts
 * the card animation, which NewCardAward refuses to play while that flag is set. OKend goes back
 * to the tournament screen and destroys this object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using ProtoBuf;


public class GetCard : MonoBehaviour {
	
	public NewCardAward Card;
	internal NewCardAward NextCardGo;
	public Animator nwa;
	public Button OK;
	public ParticleSystem[] ps;
	public int cardID;
	
	internal bool 动画中=true;

    public SpriteRenderer 卡包图;

	void Start () {
		foreach(ParticleSystem dpd in ps){
			// Each particle system gets a random seed, so repeated reveals do not look the same.
			dpd.randomSeed = (uint)UnityEngine.Random.Range(0,455634);
		}

		OK.onClick.AddListener(OKend);
	}
	
	void OnDisable(){
	}
	
	
	
    public void 初始化(Sprite 卡包图片, dCard 获得卡牌, bool 为全新卡牌, int 转换粉尘)
    {
        卡包图.sprite = 卡包图片;
        卡包图.enabled = true;
        // This delay is how long NewCardAward waits before enabling its Animator.
        Card.delay = 2.0f;
        Card.初始化(获得卡牌, 为全新卡牌,  转换粉尘);
        StartCoroutine(Go());
    }

    IEnumerator Go() {
        yield return new WaitForSeconds(1);
        nwa.SetTrigger("ok");
        yield return new WaitForSeconds(2);
        Begin();
    }
	
	void Begin(){
		动画中=false;
		NextCardGo = Card;
		Card.播放卡牌动画();
	}
	
	public void ShowBtn(){
		OK.gameObject.SetActive(true);
	}
	/// <summary>
	/// Returns to the vault tournament view and restores the main canvas before destroying itself.
	/// </summary>
	public void OKend() {
        SceneTournament.Instance.ShowTournament(赛事类型.金库争夺);
        GameMain.Instance.GameMainCanvasObj.SetActive(true);
        Destroy(gameObject);
    }
}
