/*
 * Runs a tutorial overlay that highlights one screen area per step. 新手引导 takes a step number,
 * tells the server about it, and sets the highlight, finger and tip text for that step. 更新进程 must
 * run before 刷新文字 in each step, because it sets waitTime, which showText reads. It also saves a
 * stored step index per account, and 重返新手教程 reads that index to replay the matching step. A reveal
 * delay above 0.1 s covers the screen with Mask until the showMain coroutine has scaled the
 * highlight in.
 */
using UnityEngine;
using System.Collections;
using FistNet;
using UnityEngine.UI;

public  class Guide : MonoBehaviour {
	/// <summary>
	/// Set in Awake, so Instance returns whichever Guide woke last, or null before any has.
	/// </summary>
	private static Guide _Instance;
	public GameObject Main;
    public GameObject Mask;
	public RectTransform Target;
	public Image TargetPic;
	public TweenPosition handTweenPos;
	public RectTransform hand;
	public GameObject tweenIcon;
	public TweenPosition textTweenPos;
	public Text tipText;
	/// <summary>
	/// Delay shared by showMain and showText; it is written by every 更新进程 call.
	/// </summary>
	private float waitTime;
	public Image CardFace;
	public Image DeckFace;
	public TweenScale TargetTweenScale;
    /// <summary>
    /// Kept in a field because showMain decides whether to show the hand only after its waits end.
    /// </summary>
    private bool isHideHand;
	public static Guide Instance {
		get {
			return _Instance;
		}
	}
	private void Awake()
	{
		_Instance = this;
		// The overlay and bobbing tip icon stay hidden until the first step is shown.
		Main.SetActive(false);
		tweenIcon.SetActive(false);
	}
	// Use this for initialization
	void Start () {	
	}
	
	/// <summary>
	/// index is the value stored as GameMain.iNewPlayerStep, not the step passed to 新手引导: 新手引导(1)
	/// stores 3, and each later step stores its number plus 2.
	/// </summary>
	public void 更新进程(int index,Vector2 pos,Vector2 size,float time = 0.01f,bool isHideText = true,bool isHideHand = false)
	{
		Main.SetActive(true);
        this.isHideHand = isHideHand;
        waitTime = time;
        // Mask stays off except during a delayed reveal, where it blocks input until showMain
        // lifts it.
        Mask.SetActive(false);
        // UITool.deltaTime (0.5) gives a masked, delayed reveal. The default 0.01 and the 0 in
        // step 13 show at once, and so does the 0.1 in step 10, since it is not greater than 0.1.
        if (time > 0.1f) {
            Mask.SetActive(true);
            Target.gameObject.SetActive(false);
            hand.gameObject.SetActive(false);
            StartCoroutine(showMain());
        } else if(isHideHand){
            hand.gameObject.SetActive(false);
        }else
        {
            hand.gameObject.SetActive(true);
        }
		Target.sizeDelta = size;
		Target.anchoredPosition = pos;
		GameMain.iNewPlayerStep = index;
		// The key is the account followed by "NewPlayerStep", so each account resumes from its own
		// step.
		PlayerPrefs.SetInt(ClientSetting.Account + "NewPlayerStep",GameMain.iNewPlayerStep);
		// Passing false keeps the previous tip visible into the next step, as steps 8 to 10 do.
		if (isHideText) {
			tipText.gameObject.SetActive (false);
		}
	}
	
	public void 新手引导(int index)
	{
		// The server gets the raw step, not the stored index, and it gets it even for numbers no
		// case handles.
		Network.Instance.GSLink.SendMsg (MsgType.C2S_玩家新手引导进度, index);
		switch(index)
		{
		case 1:
			更新进程 (3, new Vector2 (560, 83), new Vector2 (500, 500), UITool.deltaTime,true);
			刷新文字(new Vector2(560,-195),LanguageTool.GetTextByKey("关卡挑战"));
			刷新手指 (new Vector2 (100, -137));
			break;
		case 2:
			更新进程 (4, new Vector2 (-776, 281), new Vector2 (300, 300));
			刷新手指 (new Vector2 (96, -88));
			break;
		case 3:
			更新进程 (5, new Vector2 (0, -410), new Vector2 (400, 350), UITool.deltaTime);
			刷新手指 (new Vector2 (115, -50));
			break;
		case 4:
			更新进程 (6, new Vector2 (5, WarMap.yValue), new Vector2 (300, 300), UITool.deltaTime);
			刷新手指 (new Vector2 (80, -50));
		    刷新文字(new Vector2(45,-200),LanguageTool.GetTextByKey("新手引导4"));
			break;
		case 5:
			更新进程 (7, new Vector2 (110, 230), new Vector2 (1300, 300));
			刷新手指 (new Vector2 (484, -59));
			break;
		case 6://商店引导
			更新进程 (8, new Vector2 (-240, -30), new Vector2 (470, 1000));
			刷新手指 (new Vector2 (36, -393));
			刷新文字(new Vector2(260,-350),LanguageTool.GetTextByKey("新手引导6"));
			break;
		case 7://卡组引导
			更新进程 (9, new Vector2 (800, WarMap.Instance.deckBtnTran.localPosition.y), new Vector2 (350, 350),UITool.deltaTime);
			刷新手指 (new Vector2 (113, -79));
			刷新文字(new Vector2(490,-165),LanguageTool.GetTextByKey("新手引导7"));
			break;
		case 8:
			更新进程 (10, new Vector2 (-220, 34), new Vector2 (1200, 1000),UITool.deltaTime,false,true);
			刷新文字(new Vector2(-290,-450),LanguageTool.GetTextByKey("新手引导8"),true,new Vector2(547,0));
			break;
		case 9:
			更新进程 (11, new Vector2 (629, 350), new Vector2 (600, 300),UITool.deltaTime,false,true);
			// Step 9 lets the highlight image receive pointer raycasts; steps 10 and 12 turn that
			// off again.
			TargetPic.raycastTarget = true;
			刷新文字(new Vector2(500,180),LanguageTool.GetTextByKey("新手引导9"),true,new Vector2(380,0));
			break;
		case 10:
			更新进程 (12, new Vector2 (629, 350), new Vector2 (600, 300), 0.1f, false);
			刷新手指 (new Vector2 (80, -60));
			TargetPic.raycastTarget = false;
			刷新文字(new Vector2(500,180),LanguageTool.GetTextByKey("新手引导10"),true,new Vector2(380,0));
			break;
		case 11:
			更新进程 (13, new Vector2 (490, -460), new Vector2 (300, 100));
			刷新文字(new Vector2(0,-370),LanguageTool.GetTextByKey("新手引导11"),true,new Vector2(310,-90));
			break;
		case 12:
			TargetPic.raycastTarget = false;
			更新进程 (14, new Vector2 (630, -290), new Vector2 (600, 100));
			刷新手指 (new Vector2 (74, -74),true,new Vector2(-322,120));
			刷新文字(new Vector2(250,-420),LanguageTool.GetTextByKey("新手引导12"));
			// Step 12 clears CardFace, step 13 restores its alpha to 160 and clears DeckFace, and
			// step 14 restores DeckFace.
			CardFace.color = new Color32(0,0,0,0);
			break;
		case 13:
			更新进程 (15, new Vector2 (105, -180), new Vector2 (450, 500),0f);
			刷新手指 (new Vector2 (31, -65),true,new Vector2(554,53));
			刷新文字(new Vector2(57,100),LanguageTool.GetTextByKey("新手引导13"));
			CardFace.color = new Color32(0,0,0,160);
			DeckFace.color = new Color(0,0,0,0);
			break;
		case 14:
			更新进程 (16, new Vector2 (775, -430), new Vector2 (300, 200),UITool.deltaTime);
			刷新手指 (new Vector2 (93, -83));
			刷新文字(new Vector2(158,-406),LanguageTool.GetTextByKey("新手引导14"),true,new Vector2(310,-20));
			DeckFace.color = new Color32(0,0,0,160);
			break;
		case 15:
			更新进程 (17, new Vector2 (800, -450), new Vector2 (300, 200),UITool.deltaTime);
			刷新手指 (new Vector2 (93, -83));
			break;
		case 16:
			更新进程 (18, new Vector2 (-776, 281), new Vector2 (300, 300),UITool.deltaTime);
			刷新手指 (new Vector2 (96, -88));
			break;
		case 17:
			更新进程 (19, new Vector2 (0, -410), new Vector2 (400, 350),UITool.deltaTime);
			刷新手指 (new Vector2 (115, -50));
			StatisticsSelriFen.完成教学关卡();
			break;
		}
	}
	/// <summary>
	/// Maps the saved index back to a step to replay. For example, 8, which 新手引导(6) writes, reopens
	/// the shop and replays step 6. Indexes 9 to 18 all restart at step 7, and values outside 0 to
	/// 18 only clear the flag. Nothing replays if the needed screen instance is null.
	/// </summary>
	public void 重返新手教程()
	{
		UITool.重返教程 = false;
		switch(GameMain.iNewPlayerStep)
		{
		case 0:
		case 1:
		case 2:
		case 3:
		case 4:
		case 5:
			if (ScenePVE.Instance != null) {
				ScenePVE.Instance.Show ();
				新手引导 (2);
			}
			break;
		case 6:
		case 7:
			if (ScenePVE.Instance != null) {
				ScenePVE.Instance.Show ();
				新手引导 (4);
			}
			break;
		case 8:
			if (ShopControl.Instance != null) {
				ShopControl.Instance.Show ();
				新手引导 (6);
			}
			break;
		case 9:
		case 10:
		case 11:
		case 12:
		case 13:
		case 14:
		case 15:
		case 16:
		case 17:
		case 18:
			if (ScenePVE.Instance != null) {
				ScenePVE.Instance.Show ();
				新手引导 (7);
			}
			break;
		}
	}
	/// <summary>
	/// With waitTime 0.5 and a tween duration d, the highlight appears at 0.5 s, and the hand and
	/// input return at 0.65 + d s.
	/// </summary>
	private IEnumerator showMain()
    {
		TargetTweenScale.ResetToBeginning ();
		yield return new WaitForSeconds (waitTime);
        Target.gameObject.SetActive(true);
		TargetTweenScale.enabled = true;
        TargetTweenScale.PlayForward();
		yield return new WaitForSeconds (TargetTweenScale.duration+0.15f);
        if (!isHideHand) {
            hand.gameObject.SetActive(true);
        }
        Mask.SetActive(false);
    }
	private IEnumerator showText()
	{
		// WaitForSeconds is built when the coroutine starts, so it uses the waitTime of the step
		// that called 刷新文字. The tip appears 0.05 s before the hand.
		yield return new WaitForSeconds (waitTime + TargetTweenScale.duration + 0.1f);
		tipText.gameObject.SetActive (true);
	}
	/// <summary>
	/// When isShowTip is set, the icon tween bobs from tipPos to a point 30 units lower.
	/// </summary>
	public void 刷新文字(Vector2 pos,string str,bool isShowTip = false,Vector2 tipPos = new Vector2())
	{
		StartCoroutine (showText());
		tipText.rectTransform.anchoredPosition = pos;
		tipText.text = str;
		if (isShowTip) {
			textTweenPos.from = tipPos;
			textTweenPos.to = new Vector2 (tipPos.x,tipPos.y - 30);
		}
		tweenIcon.SetActive (isShowTip);
	}
	/// <summary>
	/// The hand tween is set up only for a non-zero toPos, moving from pos to toPos, and it plays
	/// only if isPlayTween is set. With a zero toPos the hand stays still at pos.
	/// </summary>
	public void 刷新手指(Vector2 pos,bool isPlayTween = false,Vector2 toPos = new Vector2())
	{
		hand.anchoredPosition = pos;
		if (toPos != Vector2.zero) {
			handTweenPos.from = pos;
			handTweenPos.to = toPos;
			handTweenPos.ResetToBeginning();
            handTweenPos.enabled = isPlayTween;
		}
        else {
            handTweenPos.enabled = false;
        }
	}
}
