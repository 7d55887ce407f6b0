/*
 * One row of the daily task list. Awake caches child components by fixed path, so the prefab must
 * contain every named child. Refresh reads the player's saved stage and progress for the task and
 * takes the stage target from the TaskTimes JSON. It then either hides the row once all stages are
 * claimed, or draws progress, the button state and the stage's first two rewards, and it keeps the
 * task's id in TaskControl.可领任务 up to date. The button either sends a claim request, throttled by
 * 可以点击, or closes the panel and opens the screen given by SkipInterface.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using SimpleJSON;

public class TaskDetail : MonoBehaviour {
	#region 成员变量
	private Button taskBtn;
	private Slider taskSlider;
	private Text rewardNumText;
	private Text GoText;
	private Text GetText;
	private Text progressText;
	private Text taskDesc;
	private Image Icon;
	private Sprite mBlueSprite ;
	private Sprite mGreenSprite;
	/// <summary>
	/// Reset at the start of each Refresh; TaskControl reads it to move ready rows up.
	/// </summary>
	public bool isGetReward;

	private int finshCount;
	private Image packIcon;
	private Text packNumText;
	private Button packBtn;
	private string packName;
	private int taskNeedCount;

	private T_taskBean mTaskInfo;

	private TweenScale tipScale;

	private Button raceInfoBtn;

	private Button iconBtn;
	private Image aciiveImage;
	private Text  activeNumText;
	#endregion
	/// <summary>
	/// Coroutines stop when the object is deactivated, so ClickInterval may never clear the lock;
	/// enabling the row again clears it.
	/// </summary>
	void OnEnable() {
		可以点击 = true;
	}
	
	#region Unity回调
	void Awake()
	{
		// transform.Find returns null for a missing child, so a renamed prefab child makes these
		// lines throw NullReferenceException.
		taskSlider = transform.Find("Slider").GetComponent<Slider>();
		taskBtn = transform.Find("Button").GetComponent<Button>();
		rewardNumText = transform.Find("rewardNum").GetComponent<Text>();
		Icon = transform.Find("Icon").GetComponent<Image>();
		GoText = taskBtn.transform.Find("GoText").GetComponent<Text>();
		GetText = taskBtn.transform.Find("GetText").GetComponent<Text>();
		progressText = taskSlider.transform.Find("ProgressText").GetComponent<Text>();
		taskDesc = transform.Find("taskDesc").GetComponent<Text>();
		packIcon = transform.Find("packBtn").GetComponent<Image>();
		packNumText = packIcon.transform.Find("Text").GetComponent<Text>();
		packBtn = packIcon.transform.GetComponent<Button>();
		mBlueSprite = CustomResources.GetSpriteByName ("UI/btn_blue_n");
		mGreenSprite = CustomResources.GetSpriteByName ("UI/btn_green_n");
		raceInfoBtn = transform.Find("RaceBtn").GetComponent<Button>();
		tipScale = taskBtn.transform.Find ("tip").GetComponent<TweenScale>();

		iconBtn = Icon.transform.GetComponent<Button>();


		activeNumText = transform.Find("activteNum").GetComponent<Text>();

		aciiveImage=transform.Find("activteIcon").GetComponent<Image>();


	}
	
	void Start()
	{
		// Added once; pooled rows are reused through Refresh, so the listener is never doubled.
		taskBtn.onClick.AddListener(taskBtnOnClick);
	}
	
	public void Refresh(T_taskBean task)
	{
		finshCount = 0;
		taskNeedCount = 0;
		isGetReward = false;
		mTaskInfo = task;

		// A task with no saved entry is drawn from a freshly constructed TaskSave.
		TaskSave ts = null;
		if (Player.玩家数据.今日任务.ContainsKey((任务枚举)task.Id))
		{
			ts = Player.玩家数据.今日任务[(任务枚举)task.Id];
		}
		else
		{
			ts = new TaskSave();
		}


		// TaskTimes holds per-stage targets. With "[1,3,5]" and stage 2, the target is 5; at stage
		// 3 (not below the length 3) the id leaves 可领任务 and the row deactivates before any reward
		// is read. That overrides the SetActive(true) from RefreshTask.
		if (ts.已领取奖品阶段 >= GetTaskTimes(task.TaskTimes).Length)
		{
			if (TaskControl.可领任务.Contains((任务枚举)task.Id))
			{
				TaskControl.可领任务.Remove((任务枚举)task.Id);
			}


			gameObject.SetActive(false);
			return;
		}
		taskNeedCount = GetTaskTimes(task.TaskTimes)[ts.已领取奖品阶段];
		finshCount =ts.进度;


		// Progress is capped for display: 7 of 5 shows "5 / 5" and a full slider. The id is added
		// and the row moved first only when the id is newly added.
		if (finshCount >= taskNeedCount)
		{
			finshCount = taskNeedCount;
			taskBtn.image.sprite = mGreenSprite ;
			GoText.enabled = false;
			GetText.enabled = true;
			isGetReward = true;
			if (!TaskControl.可领任务.Contains((任务枚举)task.Id))
			{
				TaskControl.可领任务.Add((任务枚举)task.Id);
				transform.SetAsFirstSibling();
			}
		}
		else
		{
			isGetReward = false;
			taskBtn.image.sprite = mBlueSprite;
			GoText.enabled = true;
			GetText.enabled = false;
			if (TaskControl.可领任务.Contains((任务枚举)task.Id))
			{
				TaskControl.可领任务.Remove((任务枚举)task.Id);
			}
		}

		// Clearing right before the check means the race info button is hidden on every Refresh.
		显示战役.Clear();

		if (显示战役.Count == 0)
		{
			raceInfoBtn.gameObject.SetActive(false);
		}
		// Task Id 1 formats the race name from 今日任务种族[0] plus the target; other tasks format the
		// target alone. The key is "task" followed by the enum name.
		taskDesc.text = task.Id == 1 ? string.Format(LanguageTool.GetTextByKey("task"+((任务枚举)task.Id)), LanguageTool.GetTextByKey(((种族枚举)Player.玩家数据.今日任务种族[0]).ToString()), taskNeedCount) : string.Format(LanguageTool.GetTextByKey("task"+((任务枚举)task.Id)), taskNeedCount) ;
		progressText.text = finshCount + " / " + taskNeedCount;
		// The float cast avoids integer division: 2 of 5 gives 0.4, not 0.
		taskSlider.value = (float)finshCount / taskNeedCount ;

		// The stage's entry in TaskReward is a reward id, and its row holds an array of [type,
		// amount] arrays. Collecting stops at the first three-element entry. The first two
		// collected pairs fill the two icons, for example [[a,100],[b,10]] gives x100 and x10;
		// fewer than two pairs throws ArgumentOutOfRangeException.
		JSONArray 阶段奖励 = JSON.Parse(task.TaskReward).AsArray;
		int rewardIndex = int.Parse(阶段奖励[ts.已领取奖品阶段]);
		T_taskrewardBean trb = SrcFactory.t_taskrewardContainer.GetBean(rewardIndex);
		JSONArray 奖励表 = JSON.Parse (trb.TaskReward).AsArray;

			奖励类型列表 = new System.Collections.Generic.List<int>();
			奖励数量列表 = new System.Collections.Generic.List<int>();
			for (int i = 0; i < 奖励表.Count; i++)
			{
				JSONArray 奖励 = 奖励表 [i].AsArray;
				if (奖励.Count == 3)
					break;
				int 类型 = int.Parse (奖励 [0]);
				int 数量 = int.Parse (奖励 [1]);
				奖励类型列表.Add( 类型);
				奖励数量列表.Add( 数量);
			}
		rewardNumText.text = "x"  +奖励数量列表[0];
		SetIcon((奖励类型)奖励类型列表[0],Icon);
		activeNumText.text="x"  +奖励数量列表[1];
		SetIcon((奖励类型)奖励类型列表[1],aciiveImage);
	}

	/// <summary>
	/// Unknown types keep the current sprite. SetNativeSize sizes the image to its sprite's pixels;
	/// 活跃度 is also scaled to 0.9.
	/// </summary>
	private void SetIcon(奖励类型 类型,Image Icon)
	{
		switch (类型)
		{
		case 奖励类型.金币:
			Icon.sprite = CustomResources.GetSpriteByName("UI/img_gold");
			Icon.SetNativeSize();
			break;
		case 奖励类型.粉尘:
			Icon.sprite = CustomResources.GetSpriteByName("UI/shop_img_fenchen");
			Icon.SetNativeSize();
			break;
		case 奖励类型.钻石:
			Icon.sprite = CustomResources.GetSpriteByName("UI/shop_img_diamond");
			Icon.SetNativeSize();
			break;
		case 奖励类型.活跃度:
			Icon.sprite = CustomResources.GetSpriteByName("UI/img_active");
			Icon.SetNativeSize();
			Icon.transform.localScale=Vector3.one*0.9f;
			break;
		}
		Icon.SetNativeSize();
	}

	/// <summary>
	/// Uses the panel's shared tooltip object, which is hidden first and then retargeted to reward
	/// 0 or reward 1.
	/// </summary>
	public void OnPressMp(int index)
	{
		TaskControl.Instance.ActiveObj.SetActive(false);
		switch (index)
		{
			case(0):
			{
				 SetImageIcon(0,Icon);
				break;
			}
			case(1):
			{
				 SetImageIcon(1,aciiveImage);

				break;
			}
		}
		isPressMp = true;
	}

	private void SetImageIcon(int index,Image Icon)
	{
		switch ((奖励类型)奖励类型列表[index])
		{
			case (奖励类型.金币):
			{
				TaskControl.Instance.ActiveText.text = LanguageTool.GetTextByKey("金币图标tips提示");
				mTarget = Icon.gameObject.transform;
				break;
			}
			case (奖励类型.活跃度):
			{
				TaskControl.Instance.ActiveText.text = LanguageTool.GetTextByKey("活跃图标tips提示");
				mTarget = Icon.gameObject.transform;
				break;
			}
			case (奖励类型.钻石):
			{
				TaskControl.Instance.ActiveText.text = LanguageTool.GetTextByKey("钻石图标tips提示");
				mTarget = Icon.gameObject.transform;
				break;
			}
			case (奖励类型.粉尘):
			{
				TaskControl.Instance.ActiveText.text = LanguageTool.GetTextByKey("粉尘图标tips提示");
				mTarget = Icon.gameObject.transform;
				break;
			}
		}
	}

	public void OnUnPressMp(int index)
	{
		isPressMp = false;
		mpPressTime = 0f;
		TaskControl.Instance.ActiveObj.SetActive(false);
		if(tran != null)
		{
			GameObject.Destroy(tran);
		}
	}

	
	float mpPressTime = 0f;
	bool isPressMp = false;
	Transform mTarget;
	GameObject tran;
	void Update()
	{
		if (isPressMp)
		{
			mpPressTime += Time.deltaTime;
			// Opens after 0.1 s, sooner than the panel's own 0.35 s long press.
			if (mpPressTime > 0.1f)
			{
				if (!TaskControl.Instance.ActiveObj.activeInHierarchy && mpPressTime > 0.001f)
				{
					TaskControl.Instance.ActiveObj.SetActive(true);
					tran = new GameObject();
					tran.transform.parent = mTarget;
					tran.transform.localPosition = new Vector3(0f,(mTarget.localPosition.y - 120f),0f);
					TaskControl.Instance.ActiveObj.transform.position = tran.transform.position;
				}

			}
		}
	}
	
	/// <summary>
	/// LitJson turns text such as "[1,3,5]" into an int array; Refresh parses it twice.
	/// </summary>
	private int[] GetTaskTimes(string times)
	{
		return LitJson.JsonMapper.ToObject<int[]>( times);
		
		
		
	}
	
	
	
	#endregion

	bool 可以点击 = true;
	private System.Collections.Generic.List<战役> 显示战役 = new System.Collections.Generic.List<战役>();
	private System.Collections.Generic.List<int> 奖励类型列表 = new System.Collections.Generic.List<int>();
	private System.Collections.Generic.List<int> 奖励数量列表 = new System.Collections.Generic.List<int>();

	/// <summary>
	/// The loop runs once: after two seconds it sets the flag that ends it.
	/// </summary>
	IEnumerator ClickInterval()
	{
		while (!可以点击)
		{
			yield return new WaitForSeconds(2f);
			可以点击 = true;
		}



	}
	public void taskBtnOnClick()
	{
		tipScale.gameObject.SetActive(false);

		
		// The claim sends the task Id and locks the button for two seconds. GetTaskRewardCallback
		// in TaskControl ends the loading indicator.
		if (isGetReward)
		{
			if (可以点击)
			{
				Network.Instance.GSLink.SendMsg<int>(FistNet.MsgType.C2S_领取任务奖励, mTaskInfo.Id);
				可以点击 = false;
				StartCoroutine(ClickInterval());




				MessageTipControl.Instance.BeginLoading();

			}


		}
		else
		{

			// Every case closes the task panel first. PVP and 活动主界面 also hide CanvasPVE when it is
			// active. Values not listed do nothing.
			switch ((界面枚举)(mTaskInfo.SkipInterface))
			{
			case (界面枚举.PVP主界面):
				{
					TaskControl.Instance.HideTask();
					GameMain.Instance.EnterPvp();
					if( ScenePVE.Instance.CanvasPVE.gameObject.activeInHierarchy )
					{
						ScenePVE.Instance.CanvasPVE.gameObject.SetActive( false );
					}
					break;
				}
			case (界面枚举.活动主界面):
				{
					TaskControl.Instance.HideTask();
					if( ScenePVE.Instance.CanvasPVE.gameObject.activeInHierarchy )
					{
						ScenePVE.Instance.CanvasPVE.gameObject.SetActive( false );
					}
					SceneTournament.Instance.ShowTournamentList();
					break;
				}
			case (界面枚举.商店_卡包界面):
				{
					TaskControl.Instance.HideTask();
					GameMain.Instance.EnterShop();
					break;
				}
			case (界面枚举.商店_祝福神殿):
				{
					TaskControl.Instance.HideTask();
					GameMain.Instance.EnterShop();
					ShopControl.Instance.区域显示(1);
					break;
				}
			case (界面枚举.卡组主界面):
				{
					TaskControl.Instance.HideTask();
					GameMain.Instance.EnterDeckManager(null);
					break;
				}
			case(界面枚举.PVE_世界地图界面):
				{
					TaskControl.Instance.HideTask();
					GameMain.Instance.EnterPVE();
					break;
				}
			case(界面枚举.PVE_大战役界面):
				{
					TaskControl.Instance.HideTask();
					GameMain.Instance.EnterPVE();
					// Opens campaign 1 with argument 1, skipped if PveDB returns null.
					战役 wars = PveDB.获取战役( 1 );
					if( wars != null )
					{
						ScenePVE.Instance.ShowWarMap( wars, 1 );
					}
					break;
				}
			case(界面枚举.PVE_四芒帝国战役界面):
				{
					TaskControl.Instance.HideTask();
					// Takes the first campaign with 主要种族限制 0. The following cases do the same for
					// values 1 to 5, without calling EnterPVE.
					战役 wars = PveDB.所有战役.Find( s => s.主要种族限制 == 0);
					if( wars != null )
					{
						ScenePVE.Instance.ShowWarMap( wars, 0);
					}
					break;
				}
			case(界面枚举.PVE_金色草原战役界面):
				{
					TaskControl.Instance.HideTask();
					ScenePVE.Instance.ShowWarMap(PveDB.所有战役.Find( s => s.主要种族限制 == 1),0 );
					break;
				}
			case(界面枚举.PVE_炼狱深渊战役界面):
				{
					TaskControl.Instance.HideTask();
					ScenePVE.Instance.ShowWarMap(PveDB.所有战役.Find( s => s.主要种族限制 == 2),0 );
					break;
				}
			case(界面枚举.PVE_冬神使徒战役界面):
				{
					TaskControl.Instance.HideTask();
					ScenePVE.Instance.ShowWarMap(PveDB.所有战役.Find( s => s.主要种族限制 == 3),0 );
					break;
				}
			case(界面枚举.PVE_禅意谷战役界面):
				{
					TaskControl.Instance.HideTask();
					ScenePVE.Instance.ShowWarMap(PveDB.所有战役.Find( s => s.主要种族限制 == 4),0 );
					break;
				}
			case(界面枚举.PVE_隐秘者战役界面):
				{
					TaskControl.Instance.HideTask();
					ScenePVE.Instance.ShowWarMap(PveDB.所有战役.Find( s => s.主要种族限制 == 5),0 );
					break;
				}

			}
		}
	}
}
