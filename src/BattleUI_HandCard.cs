/*
 * A Unity hand-card widget for a battle screen. It wires pointer events on the card and its
 * deployment marker to tip, tap and drag handlers, and each frame moves the dragged card, unit
 * sprite or marker under the cursor. Drops and taps are handed back to the battle system. 初始化 must
 * supply Sys and 更新卡牌 must supply Card before handlers or Update touch Sys. Coroutines animate
 * width and position when cards are gained or lost. The static carddraging flag is shared by every
 * card instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class BattleUI_HandCard: MonoBehaviour {
	/// <summary>
	/// 使用中 is set by 突出卡牌 and 拖动中 by 拖动卡牌; only 更新卡牌 and 取消使用 put the state back to 正常.
	/// </summary>
	public enum 卡牌UI状态 {
		正常,
		使用中,
		拖动中,
	}
	public Image pic;
	public Text Cost;
	public Image boarder;
	public EventTrigger et;
	public GameObject Body;
	public LayoutElement le;
	[HideInInspector]
	public dCard Cardmod;
	BattleUI_Sys Sys;
	[HideInInspector]
	public Vector3 stpos = Vector3.zero;
	public EventTrigger 部署标记et;
	Color 底色;
	Color 边色;
	float cardwidth;
	bool 悬停 = false;
	float DragTime = 0;
	public GameObject 取消提示;
	public SpriteRenderer 单位精灵;
	/// <summary>
	/// Static, so it reflects a drag on any card; set in 拖动卡牌 and cleared in CancelDrag.
	/// </summary>
	public static bool carddraging = false;
	Vector3 和触摸点差距 = Vector3.zero;
	float Ysc = (240 / 1);
	int playerIndex;
	public Animator 弃牌动画;
	bool 悬停于格子 = false;
	public GameObject ShowEffect;
	BattleCell isused;
	[HideInInspector]
	public 卡牌UI状态 状态 = 卡牌UI状态.正常;
	public GameObject 部署标记UI;
	public Image 部署标记Icon;
	public Color 普通卡框;
	public Color 稀有卡框;
	public Color 史诗卡框;
	public Color 传说卡框;
	public Color 普通卡框边;
	public Color 稀有卡框边;
	public Color 史诗卡框边;
	public Color 传说卡框边;
	private void Start() {
		// The handler named click is bound to PointerDown and Down to PointerClick, so pressing
		// triggers the tap-to-cancel logic and a full click opens the tip.
		EventTrigger.TriggerEvent click = new EventTrigger.TriggerEvent();
		click.AddListener(this.click);
		et.triggers.Add(new EventTrigger.Entry {
			eventID = EventTriggerType.PointerDown,
			callback = click
		});
		EventTrigger.TriggerEvent dch = new EventTrigger.TriggerEvent();
		dch.AddListener(this.Down);
		et.triggers.Add(new EventTrigger.Entry {
			eventID = EventTriggerType.PointerClick,
			callback = dch
		});
		// The marker gets every handler except PointerDown, so pressing the marker never cancels a
		// deployment.
		if(部署标记et!=null)
		部署标记et.triggers.Add(new EventTrigger.Entry {
			eventID = EventTriggerType.PointerClick,
			callback = dch
		});

		EventTrigger.TriggerEvent uph = new EventTrigger.TriggerEvent();
		uph.AddListener(this.up);
		et.triggers.Add(new EventTrigger.Entry {
			eventID = EventTriggerType.PointerUp,
			callback = uph
		});
		if(部署标记et!=null)
		部署标记et.triggers.Add(new EventTrigger.Entry {
			eventID = EventTriggerType.PointerUp,
			callback = uph
		});
		EventTrigger.TriggerEvent BDh = new EventTrigger.TriggerEvent();
		BDh.AddListener(this.BeginDragIcon);
		et.triggers.Add(new EventTrigger.Entry {
			eventID = EventTriggerType.BeginDrag,
			callback = BDh
		});
		if(部署标记et!=null)
		部署标记et.triggers.Add(new EventTrigger.Entry {
			eventID = EventTriggerType.BeginDrag,
			callback = BDh
		});
		EventTrigger.TriggerEvent Dh = new EventTrigger.TriggerEvent();
		Dh.AddListener(this.Drag);
		et.triggers.Add(new EventTrigger.Entry {
			eventID = EventTriggerType.Drag,
			callback = Dh
		});
		if(部署标记et!=null)
		部署标记et.triggers.Add(new EventTrigger.Entry {
			eventID = EventTriggerType.Drag,
			callback = Dh
		});
		EventTrigger.TriggerEvent ErD = new EventTrigger.TriggerEvent();
		ErD.AddListener(this.EndDrag);
		et.triggers.Add(new EventTrigger.Entry {
			eventID = EventTriggerType.EndDrag,
			callback = ErD
		});
		if(部署标记et!=null)
		部署标记et.triggers.Add(new EventTrigger.Entry {
			eventID = EventTriggerType.EndDrag,
			callback = ErD
		});
		if(部署标记UI!=null)
		部署标记UI.transform.localScale=Vector3.one*1.2f;
		stpos = Vector3.zero;
	}

	/// <summary>
	/// A release during a drag commits the drop exactly as EndDrag does, so the card is deployed
	/// even if EndDrag never arrives.
	/// </summary>
	private void up(BaseEventData arg0) {
		if(this.状态 == 卡牌UI状态.拖动中) {
			Sys.拖拽部署卡牌(this);
			Sys.使用卡牌(null);
			this.CancelDrag();
		}
		取消查看卡牌();
	}

	void 取消查看卡牌() {
		if(this.悬停) {
			this.悬停 = false;
			Sys.CloseCardTip();
		}
	}

	private void Down(BaseEventData arg0) {
		// Tips open only in the two deployment phases, and only for the local player's cards
		// unless in replay or once revealed through 洞察.
		if(Sys.State.当前阶段 != 游戏阶段.部署阶段 && Sys.State.当前阶段 != 游戏阶段.己方结束部署等待对手阶段) return;
		if(!Sys.State.录像回放 && !洞察 && Sys.本机玩家编号 != playerIndex) return;
		Sys.ShowCardTip(this.Cardmod, Vector3.zero, null);
		this.悬停 = true;
	}

	private void EndDrag(BaseEventData arg0) {
		if(this.状态 != 卡牌UI状态.拖动中) return;
		Sys.拖拽部署卡牌(this);
		Sys.使用卡牌(null);
		this.CancelDrag();
	}
	/// <summary>
	/// Restores Body to stpos at full scale and hides the unit sprite and cancel hint; it leaves 状态
	/// unchanged. The marker stays clickable only while deployed, and an undeployed marker is
	/// re-parented under this card and hidden.
	/// </summary>
	private void CancelDrag() {
		carddraging = false;
		Sys.提示燃烧卡牌(false);
		Body.transform.localPosition = stpos;
		Body.transform.localScale = Vector3.one;
		部署标记Icon.raycastTarget = this.已部署!=null;
		切换悬停格子状态(false);
		单位精灵.enabled = false;
		烧卡悬停中 = false;
		取消提示.SetActive(false);
		if(!已部署) {
			部署标记UI.transform.SetParent(transform);
			部署标记UI.transform.localScale=Vector3.zero;
		}
	}
	/// <summary>
	/// Movement is polled each frame in dragmove instead of being handled here.
	/// </summary>
	private void Drag(BaseEventData arg0) {
	}
	void dragmove() {
		if(状态 != 卡牌UI状态.拖动中) {
			return;
		}
		// && binds tighter than ||, so this reads as (mobile with no touches) or (desktop with the
		// left button up).
		if(Application.isMobilePlatform && Input.touchCount==0 || (!Application.isMobilePlatform && !Input.GetMouseButton(0))) {
			单位精灵.enabled = false;
			部署标记UI.transform.localScale = Vector3.zero;
			return;
		}
		// Unit cards swap between two visuals: above 30% of screen height (324 px on a 1080 px
		// screen) the unit sprite follows the cursor and Body shrinks to zero; below it, Body
		// follows the cursor.
		if(Cardmod.类型==dCard类型.单位) {
			if(烧卡悬停中) {
				// Parks the sprite far off screen while the card hovers the burn zone.
				单位精灵.transform.position = Vector3.down * 99999f;
				Body.transform.localScale = Vector3.one*.5f;
				return;
			}
			// Converts the mouse position to world space, then shifts it 50 units along world z.
			var f = Sys.Cam.ScreenToWorldPoint(Input.mousePosition)+Vector3.forward*50;
			if(Input.mousePosition.y > Screen.height * 0.3f) {   //在高于屏幕30%左右时切换为跟随模式
				单位精灵.transform.position = f;
				this.单位精灵.enabled = !烧卡悬停中 && ! 悬停于格子;
				Body.transform.localScale = Vector3.zero;
				取消查看卡牌();
				return;
			}
			Body.transform.position = f;
			Body.transform.localScale = Vector3.one;
			this.单位精灵.enabled = false;
			return;
		}
		if(烧卡悬停中) {
			部署标记UI.transform.localScale=Vector3.zero;
			Body.transform.localScale = Vector3.one * .5f;
			return;
		}
		// For non-unit cards the marker, not the body, follows the cursor above the threshold;
		// over a cell neither follows.
		Body.transform.localScale = Vector3.zero;
		if(悬停于格子) {
			Body.transform.localScale = Vector3.zero;
		} else {
			var f = Sys.Cam.ScreenToWorldPoint(Input.mousePosition)+Vector3.forward*50;
			if(Input.mousePosition.y > Screen.height * 0.3f) {   //在高于屏幕30%左右时切换为跟随模式
				取消查看卡牌();
				Body.transform.localScale = Vector3.zero;
				部署标记UI.transform.localScale = Vector3.one * 1.2f;
				部署标记UI.transform.position = Sys.Cam.ScreenToWorldPoint(Input.mousePosition)+Vector3.forward*50;
			} else {
				部署标记UI.transform.localScale = Vector3.zero;
				Body.transform.localScale = Vector3.one;
				Body.transform.position = f;
			}
		}
		// The cancel hint shows only for a card that is already deployed and is not over a cell.
		取消提示.SetActive(this.已部署!=null && !悬停于格子);
	}
	private void BeginDragIcon(BaseEventData arg0) {
		if(Cardmod == null) return;	
		this.拖动卡牌();
	}
	private void BeginDrag(BaseEventData arg0) {
		if(Cardmod == null) return;
		this.拖动卡牌();
	}
	internal int CARDGUID;
	internal bool 烧卡悬停中;
	/// <summary>
	/// Only the local player may drag, only in the deployment phase, and never in replay;
	/// Sys.使用卡牌(this) marks this card active, and the drop later clears it with null.
	/// </summary>
	public void 拖动卡牌() {
		if(Sys.State.当前阶段 != 游戏阶段.部署阶段) return;
		if(Sys.State.录像回放 || Sys.本机玩家编号 != playerIndex) return;
		carddraging = true;
		Sys.提示燃烧卡牌(true);
		DragTime = 0;
		Sys.使用卡牌(this);
		this.状态 = 卡牌UI状态.拖动中;
		部署标记Icon.raycastTarget = false;
		切换拖拽图片();
		切换悬停格子状态(false);
	}

	/// <summary>
	/// Caches the layout width as the full width that the show and hide animations grow to or
	/// shrink from.
	/// </summary>
	public void 初始化(BattleUI_Sys sys, int pindex) {
		playerIndex = pindex;
		cardwidth = le.preferredWidth;
		Sys = sys;
	}


	/// <summary>
	/// 瞬间 destroys the card at once. 正常 slides Body down, and also right for an opponent's card
	/// outside replay, while the width shrinks to 5; the 0.5 s destroy delay outlasts both 0.4 s
	/// animations. 被弃掉 reveals the card, then plays the discard animator.
	/// </summary>
	public void 隐藏卡牌(BattleState.失去卡牌表现枚举 表现方式 = BattleState.失去卡牌表现枚举.瞬间, float 延迟 = 0) {
		switch(表现方式) {
			case BattleState.失去卡牌表现枚举.瞬间:
				Destroy(gameObject);
				break;
			case BattleState.失去卡牌表现枚举.正常:
				if(部署标记UI != null) 部署标记UI.transform.localScale = Vector3.zero;
				if(Sys.本机玩家编号 == playerIndex || Sys.State.录像回放) {
					StartCoroutine(MoveCard(Vector3.down * 300, stpos, .4f, 延迟));
				} else {
					StartCoroutine(MoveCard(Vector3.down * 300 + Vector3.right * 400, stpos, .4f, 延迟));
				}
				StartCoroutine(SCCard(5, cardwidth, .4f, 延迟));
				Destroy(gameObject, .5f+延迟);
				break;
			case BattleState.失去卡牌表现枚举.被弃掉:
				if(部署标记UI != null) 部署标记UI.transform.localScale = Vector3.zero;
				StartCoroutine(延迟暴露());
				StartCoroutine(DesCard(延迟));
				break;
		}
	}

	/// <summary>
	/// Waits the delay, enables the discard animator, then destroys the card after another 0.8 s.
	/// </summary>
	IEnumerator DesCard(float 延迟) {
		yield return new WaitForSeconds(延迟);
		弃牌动画.enabled = true;
		yield return new WaitForSeconds(.8f);
		Destroy(this.gameObject);
	}

	internal void 切换悬停格子状态(bool v) {
		悬停于格子 = v;
	}

	/// <summary>
	/// time counts down, so time/tottime runs from 1 to 0 and the width goes from STpos to edpos.
	/// For example, going from 200 to 5, half-way gives 102.5. The last line snaps to edpos because
	/// the final frame can overshoot.
	/// </summary>
	IEnumerator SCCard(float edpos, float STpos, float time, float delay = 0) {
		le.preferredWidth = STpos;
		if(delay > 0) yield return new WaitForSeconds(delay);
		float tottime = time;
		while(time > 0) {
			time -= Time.deltaTime;
			le.preferredWidth = Mathf.Lerp(edpos, STpos, time / tottime);
			yield return 0;
		}
		le.preferredWidth = edpos;
	}
	/// <summary>
	/// Same countdown scheme as SCCard, using Slerp on the local position after waiting for the
	/// delay.
	/// </summary>
	IEnumerator MoveCard(Vector3 edpos, Vector3 STpos, float time, float delay = 0) {
		Body.transform.localPosition = STpos;
		yield return new WaitForSeconds(delay);
		float tottime = time;
		while(time > 0) {
			time -= Time.deltaTime;
			Body.transform.localPosition = Vector3.Slerp(edpos, STpos, time / tottime);
			yield return 0;
		}
		Body.transform.localPosition = edpos;
	}

	/// <summary>
	/// A negative delay or 瞬间 snaps to full width at stpos. Otherwise the width grows from 0, and
	/// the start point depends on the source: lower-left for the local player or replay,
	/// upper-right for the opponent, the info box for cards gained from the field, and no move for
	/// a copied card.
	/// </summary>
	internal void 显示出卡牌(BattleState.获得卡牌表现枚举 表现方式, float 延迟) {
		if(延迟 < 0 || 表现方式 == BattleState.获得卡牌表现枚举.瞬间) {
			le.preferredWidth = cardwidth;
			Body.transform.localPosition = stpos;
			return;
		}
		StartCoroutine(SCCard(cardwidth, 0, .4f, 延迟));
		switch(表现方式) {
			case BattleState.获得卡牌表现枚举.从牌库获得:
				if(Sys.本机玩家编号 == playerIndex|| Sys.State.录像回放) {
					StartCoroutine(MoveCard(stpos, Vector3.down * 300 + Vector3.left * 500, .5f, 延迟));
				} else {
					StartCoroutine(MoveCard(stpos, Vector3.up * 300 + Vector3.right * 400, .5f, 延迟));
				}
				break;
			case BattleState.获得卡牌表现枚举.从场上获得:
				StartCoroutine(showCard(延迟));
				break;
			case BattleState.获得卡牌表现枚举.复制对手手牌:
				break;
		}
	}
	/// <summary>
	/// Body is hidden far away during the delay, then placed on the info box and converted to a
	/// local start point. From there it slides to stpos after 0.2 s.
	/// </summary>
	IEnumerator showCard(float 延迟) {
		Body.transform.position = Vector3.one * 99999;
		if(延迟 > 0) yield return new WaitForSeconds(延迟);
		Body.transform.position = Sys.CardInfobox.transform.position;
		var center = Body.transform.localPosition;
		ShowEffect.SetActive(true);
		StartCoroutine(MoveCard(stpos, center, .5f, .2f));
	}

	/// <summary>
	/// The setter returns early on an unchanged value so the colour fade does not restart; a
	/// deployed card is greyed and its border colour halved.
	/// </summary>
	public BattleCell 已部署 {
		get {
			return isused;
		}
		set {
			if((isused == value)) return;
			isused = value;
			pic.CrossFadeColor((isused != null) ? Color.gray : Color.white, 0.2f, true, false);
			if(boarder != null) boarder.CrossFadeColor((isused != null) ? 边色 * 0.5f : 边色, 0.2f, true, false);
			部署标记Icon.raycastTarget = this.isused != null;
		}
	}
	internal BattleCell 部署格;
	/// <summary>
	/// Rebinds the widget to a hand card and resets it to 正常 and undeployed. When 单位精灵 is absent
	/// the template icon scale and offset are applied; otherwise units use their battlefield offset
	/// and other cards sit at zero. A null template parks Body far below view.
	/// </summary>
	public void 更新卡牌(手牌 card) {
		Card = card;
		Cardmod = card.模板;
		CARDGUID = card.GUID;
		if(card.暴露 && 被洞察后显示物体!=null) {
			StartCoroutine(延迟暴露());
		}
		if(Cardmod != null) {
			if(Cardmod.类型 == dCard类型.单位) {
				pic.sprite = GameDatas.UseSprite(Cardmod.图片精灵);
				pic.SetNativeSize();
				dCard_Unit us = Cardmod as dCard_Unit;
				if(单位精灵 == null) {
					pic.transform.localScale = Vector3.one * (1 + us.ICON缩放比例);
					pic.transform.localPosition = new Vector3(us.ICON偏移X, us.ICON偏移Y, 0);
				} else {
					pic.transform.localPosition = new Vector3(us.战场卡牌中偏移X, us.战场卡牌中偏移Y, 0);
				}
			} else {
				pic.sprite = GameDatas.UseSprite(Cardmod.图片精灵);
				pic.SetNativeSize();
				var os = Cardmod as dCard_Other;
				if(单位精灵 == null) {
					pic.transform.localScale = Vector3.one * (1 + os.ICON缩放比例);
					pic.transform.localPosition = new Vector3(os.ICON偏移X, os.ICON偏移Y, 0);
				} else {
					pic.transform.localPosition = Vector3.zero;
				}
			}
			if(部署标记Icon != null) {
				部署标记Icon.sprite = GameDatas.UseSprite(Cardmod.图片精灵);
				部署标记Icon.SetNativeSize();
				部署标记Icon.transform.localScale = Vector3.one*(1 + Cardmod.ICON缩放比例);
				部署标记Icon.transform.localPosition = new Vector3(Cardmod.ICON偏移X, Cardmod.ICON偏移Y, 0);
			}
			Cost.text = Card.实际费用.ToString();
			Body.transform.localPosition = stpos;
			状态 = 卡牌UI状态.正常;
			已部署 = null;
			if(部署标记UI != null) 部署标记UI.transform.localScale = Vector3.zero;
			// A rarity outside these four cases keeps the previous colours.
			switch(Cardmod.稀有度) {
				case 卡牌稀有度.普通:
					边色 = 普通卡框边;
					底色 = 普通卡框;
					break;
				case 卡牌稀有度.稀有:
					边色 = 稀有卡框边;
					底色 = 稀有卡框;
					break;
				case 卡牌稀有度.史诗:
					边色 = 史诗卡框边;
					底色 = 史诗卡框;
					break;
				case 卡牌稀有度.传说:
					边色 = 传说卡框边;
					底色 = 传说卡框;
					break;
			}
			if(bg!=null)bg.color = 底色;
			if(boarder != null) boarder.color = 边色;
			if(Cardmod.类型 == dCard类型.单位 && 单位精灵 != null) {
				单位精灵.sprite = GameDatas.UseSprite((Cardmod as dCard_Unit).图片精灵);
				单位精灵.transform.localScale = Vector3.one*140;
			}
		} else {
			
			Body.transform.localPosition = Vector3.down*99999;
		}
	}

	/// <summary>
	/// Pulses the cost only when the actual cost differs from the template cost, a marker exists
	/// and the cost text is visible.
	/// </summary>
	internal void 更新法力(手牌 item) {
		Cost.text = item.实际费用.ToString();
		if(部署标记UI != null && Cost.gameObject.activeInHierarchy && item.实际费用 != item.模板.Cost) {
			StartCoroutine(闪动COST());
		}
	}

	/// <summary>
	/// dt falls from 0.2 to 0, so dt*5 runs from 1 to 0 and the scale shrinks from 2 back to 1 over
	/// 0.2 s.
	/// </summary>
	IEnumerator 闪动COST() {
		float dt = .2f;
		while(dt > 0) {
			Cost.transform.localScale = Vector3.one * Mathf.Lerp(1, 2, dt * 5);
			dt -= Time.deltaTime;
			yield return 0;
		}
		Cost.transform.localScale = Vector3.one;
	}

	internal void 突出卡牌() {
		this.状态 = 卡牌UI状态.使用中;
		切换拖拽图片();
		Body.transform.localPosition = stpos+Vector3.up*35;
	}
	/// <summary>
	/// Assumes 单位精灵 is assigned even for non-unit cards. A deployed unit shows a translucent red
	/// sprite, and an undeployed one a translucent white sprite.
	/// </summary>
	void 切换拖拽图片() {
		if(Cardmod.类型 == dCard类型.单位) {
			单位精灵.enabled = true;
			if(已部署) {
				单位精灵.color = new Color(1, .2f, .2f, .5f);
			} else {
				单位精灵.color = new Color(1, 1, 1, .5f);
			}
			部署标记UI.transform.localScale = Vector3.zero;	
		} else {
			单位精灵.enabled = false;
		}
	}
	public void click(BaseEventData arg0) {
		if (Card == null) return;
		if(Sys.State.录像回放 || Sys.本机玩家编号 != playerIndex) return;
		if(Sys.State.当前阶段 != 游戏阶段.部署阶段) return;
		if(已部署 != null) {  //单击已经使用的卡牌取消使用
			Sys.申请部署卡牌(this, -1,-1);
			return;
		}
	}

	/// <summary>
	/// Drag visuals, the tip and the preview are always cleared. Resetting the state and position
	/// and clearing the cell's redeploy flag happen only when the card is not already 正常.
	/// </summary>
	public void 取消使用() {
		if(Card == null) return;
		CancelDrag();
		取消查看卡牌();
		取消部署预览();
		if(状态 == 卡牌UI状态.正常) return;
		if(已部署 != null) {
			已部署.重部署该格单位中 = false;
		}
		状态 = 卡牌UI状态.正常;
		Body.transform.localPosition = stpos;
	}

	/// <summary>
	/// A deployed card keeps its marker visible.
	/// </summary>
	private void 取消部署预览() {
		if(已部署) return;
		部署标记UI.transform.localScale = Vector3.zero;
	}

	/// <summary>
	/// Red wins over green: a card discounted from 4 to 2 still shows red when only 1 mana remains.
	/// Green shows only when the card is affordable and cheaper than its template, and grey shows
	/// while it is deployed.
	/// </summary>
	void Update() {
		if(Card == null) return;
		dragmove();
		if(已部署 == null) {
			bool nowshan = Card.实际费用 > Sys.State.玩家状态[playerIndex].剩余法力;
			Cost.color = nowshan ? Color.red : (Card.实际费用 < Card.模板.Cost ? Color.green : Color.white);
		} else {
			Cost.color = Color.gray;
		}
	}

	/// <summary>
	/// Set by 延迟暴露; lets Down show tips for an opponent's card.
	/// </summary>
	public bool 洞察 = false;
	public Image bg;
	public 手牌 Card;
	public GameObject[] 被洞察后显示物体;

	public void 发现(float delay) {
		if(被洞察后显示物体 == null) return;
		StartCoroutine(延迟暴露(delay));
	}

	/// <summary>
	/// Null entries in the array are skipped.
	/// </summary>
	IEnumerator 延迟暴露(float delay = 0) {
		if(delay > 0) yield return new WaitForSeconds(delay); ;
		洞察 = true;
		foreach(var item in 被洞察后显示物体) {
			if(item != null) {
				item.SetActive(true);
			}
		}
	}
	/// <summary>
	/// The marker is destroyed explicitly, since CancelDrag parents it under this card only when
	/// the card is undeployed.
	/// </summary>
	private void OnDestroy() {
		Destroy(this.部署标记UI);
	}
}
