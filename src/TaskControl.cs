/*
 * Runs the daily task panel. Start loads the task-table rows with TaskType 0 into _taskList,
 * copies today's task ids from Player.玩家数据, registers the server handlers and builds one pooled
 * TaskDetail row per task under scrollTrans. Replies for reward claims, progress, daily refreshes
 * and activity values first write into Player.玩家数据, then redraw one row through _taskDetails or
 * the whole list through RefreshTask. The static 可领任务 set is filled and emptied by
 * TaskDetail.Refresh, and its count decides whether GameMain shows the task tip.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

public class TaskControl: MonoBehaviour {
	GameObject TaskPrefab;
	public Canvas TaskCanvas;
	public RectTransform scrollTrans =null;
	public Button CloseBtn;
	public Text DescText;

	public ScrollRect scrollRect=null;
	public Slider DailySlider;
	public Text mWeekValue;
	public Text mDailyValue;
	private int 活跃度天数;

	public GameObject ActiveObj;
	public Text ActiveText;
	public Image activePng;
	private T_taskBean curtask;
	private int taskindex;
	public BonusMessageBox aReward;
	[HideInInspector]
	public Dictionary<任务枚举, T_taskBean> _taskList = new Dictionary<任务枚举, T_taskBean>();

	[HideInInspector]
	public List<TaskDetail> TaskDetailList = new List<TaskDetail>();
	[HideInInspector]
	public Dictionary<任务枚举, TaskDetail> _taskDetails = new Dictionary<任务枚举, TaskDetail>();
	private List<任务枚举> 今日任务列表 = new List<任务枚举>();
	private List<int> 今日任务种族 = new List<int>();
	public List<Text> listText = new List<Text>();

	/// <summary>
	/// Daily activity that fills DailySlider: 75 gives 0.5.
	/// </summary>
	private float todayValue = 150f;

	/// <summary>
	/// Shared with TaskDetail. It holds ids whose current stage is complete but not yet claimed.
	/// </summary>
	public static HashSet< 任务枚举 > 可领任务=new HashSet<任务枚举>(); 

	public static TaskControl Instance
	{
		get
		{
			return _Instance;
		}
	}
	private static TaskControl _Instance = null;

	void Awake()
	{
		// Set in Awake so that rows and TaskSortFunc can reach the panel from their own Start or
		// later.
		_Instance = this;
		TaskPrefab = CustomResources.GetPrefabByName("TaskPrefab");
		// mitemNum[0] is 0 and mitemNum[k] is the Num of the k-th active-table row, so 刷新宝箱状态 can
		// index it by mItemindex directly.
		mitemNum.Clear();
		mitemNum.Add(0);
		for (int i = 0; i < SrcFactory.t_activeContainer.GetList.Count; i++)
		{
			mitemNum.Add(SrcFactory.t_activeContainer.GetList[i].Num);
		}
	}

	void OnEnable(){
		// Redraws only from cached player values; it sends no server request.
		刷新活跃度 ();
	}

	void Start () 
	{

		CloseBtn.onClick.AddListener(HideTask);
		DailySlider.value = 0.05f;
		Network.注册消息(FistNet.MsgType.S2C_领取任务结果, GetTaskRewardCallback);
		Network.注册消息(FistNet.MsgType.S2C_刷新每日任务, 刷新每日任务回调);
		Network.注册消息(FistNet.MsgType.S2C_返回活跃度信息, 更新活跃度);
		Network.注册消息(FistNet.MsgType.S2C_删除任务, 消息处理_删除任务结果);

		Network.注册消息 (FistNet.MsgType.S2C更新任务进度, 更新任务进度);

		FOTEventDispatch.RegisterEvent(EventType.玩家数据更新,重连刷新);

		//初始化数据
		活跃度天数 = Player.玩家数据.上次获得活跃度天数;
		// These texts start out holding language keys and are replaced by the translated strings
		// once.
		for( int i = 0; i < listText.Count; i++ )
			listText[i].text = LanguageTool.GetTextByKey(listText[i].text);
		// Rows with other TaskType values are left out, so 更新任务进度 forwards their progress to
		// AchievementControl.
		foreach(var item in SrcFactory.t_taskContainer.GetList)
		{
			if (item.TaskType==0)
			{
				_taskList.Add((任务枚举)(item.Id), item);
			}
		}

		foreach (var item in Player.玩家数据.今日任务)
		{
			今日任务列表.Add(item.Key);
		}
		// Shares the list reference with Player.玩家数据 instead of copying it; 刷新每日任务回调 reassigns
		// both together.
		今日任务种族 = Player.玩家数据.今日任务种族 ;
		RefreshTask();
	}
	public void Show()
	{
		TaskCanvas.gameObject.SetActive(true);
		// The activity query's reply arrives in 更新活跃度, which redraws the slider and the chests.
		RefreshTask();
		//每日任务查询活跃度
		Network.Instance.GSLink.SendMsg<int>(FistNet.MsgType.C2S_查询活跃度信息,0);

	}

	//每日任务活跃度提示
	public void OnPressMp(int index)
	{
		// Only sets the tooltip text and its anchor. Update shows the tooltip once the press has
		// lasted more than 0.35 seconds.
		switch (index)
		{
		case(0):
			{
				ActiveText.text = LanguageTool.GetTextByKey("活跃图标tips提示");
				mTarget = activePng.gameObject.transform;
				break;
			}
		case(1):
			{


				break;
			}
		}
		isPressMp = true;
	}

	public void OnUnPressMp(int index)
	{
		// Hides the tooltip and destroys the temporary anchor object that Update created.
		isPressMp = false;
		mpPressTime = 0f;
		ActiveObj.SetActive(false);
		if(tran != null)
		{
			GameObject.Destroy(tran);
		}
	}

	public List<TaskBoxItem> mItems=new List<TaskBoxItem>();

	[HideInInspector]
	public List<int> mitemNum=new List<int>();



	float mpPressTime = 0f;
	bool isPressMp = false;
	Transform mTarget;
	GameObject tran;
	void Update()
	{
		if (isPressMp)
		{
			mpPressTime += Time.deltaTime;
			// After 0.35 s of holding, an empty object is created under mTarget at local y
			// (mTarget.localPosition.y - 120), and ActiveObj moves to its world position. For
			// example, a target y of 40 puts the anchor at -80. The activeInHierarchy check keeps
			// this from creating a new anchor every frame.
			if (mpPressTime > 0.35f)
			{
				if (!ActiveObj.activeInHierarchy && mpPressTime > 0.001f)
				{
					ActiveObj.SetActive(true);
					tran = new GameObject();
					tran.transform.parent = mTarget;
					tran.transform.localPosition = new Vector3(0f,(mTarget.localPosition.y - 120f),0f);
					ActiveObj.transform.position = tran.transform.position;
				}

			}
		}
	}

	public void HideTask()
	{
		TaskCanvas.gameObject.SetActive(false);

	}


	/// <summary>
	/// 领取任务奖励回调
	/// </summary>
	/// <param name="ms"></param>
	public void GetTaskRewardCallback(System.IO.MemoryStream ms)
	{
		// Ends the loading indicator that TaskDetail.taskBtnOnClick started, whatever the result.
		MessageTipControl.Instance.EndLoading();
		消息_领取任务结果 msg = ProtoBuf.Serializer.Deserialize<消息_领取任务结果>(ms);
		领取任务结果枚举 result = msg.结果;
		switch(result)
		{
		case 领取任务结果枚举.成功:
			{
				curtask = _taskList[msg.任务];
				taskindex = msg.领取阶段;

				// The claimed stage goes up before Refresh runs, so the row shows the next stage
				// or hides itself once no stages remain.
				Player.玩家数据.今日任务[msg.任务].已领取奖品阶段++;
				//领取完轮查询今日活跃度
				Network.Instance.GSLink.SendMsg<int>(FistNet.MsgType.C2S_查询活跃度信息,0);

				_taskDetails[msg.任务].Refresh(curtask);
				MessageBox.显示奖励(msg.领取结果列表);
				Player.获取奖励(msg.领取结果列表,true);
				break;
			}
		default:
			{
				MessageBox.ShowMessage("提示", "领取任务奖励失败");
				break;
			}
		}

		// Runs after Refresh has updated 可领任务.
		GameMain.Instance.ShowAndHideTaskTip( 可领任务.Count > 0);
	}



	private void 刷新活跃度()
	{
		// Zero shows a 0.01 sliver instead of an empty bar. Otherwise 30 gives 30/150 = 0.2.
		if (Player.玩家数据.天活跃度 == 0)
		{
			DailySlider.value = 0.01f;
		}
		else
		{
			DailySlider.value = Player.玩家数据.天活跃度/todayValue;
		}
		mWeekValue.text = Player.玩家数据.周活跃度.ToString();
		mDailyValue.text = Player.玩家数据.天活跃度.ToString();
	}

	/// <summary>
	/// 刷新活跃度宝箱的状态
	/// </summary>
	public void 刷新宝箱状态()
	{
		// For each chest whose threshold mitemNum[mItemindex] is met by daily activity, the state
		// becomes 已领取 if its index is in 天活跃领奖, otherwise 可以领取. For example, with mitemNum
		// [0,30,60] and daily activity 45, chest 1 updates and chest 2 keeps its state. mItems[5]
		// and mItems[6] are checked against weekly activity, and reaching the threshold of [6]
		// updates both. Needs at least seven entries in mItems.
		for (int i = 0; i < mItems.Count; i++)
		{
			if (Player.玩家数据.天活跃度 >= mitemNum[mItems[i].mItemindex])
			{
				if (Player.玩家数据.天活跃领奖.ContainsKey(mItems[i].mItemindex))
				{
					mItems[i].UpdateState(宝箱领取状态.已领取);
				}
				else
				{
					mItems[i].UpdateState(宝箱领取状态.可以领取);
				}
			}
			if ((Player.玩家数据.周活跃度 >= mitemNum[mItems[5].mItemindex]) && (Player.玩家数据.周活跃度 < mitemNum[mItems[6].mItemindex]))
			{
				if (Player.玩家数据.周活跃领奖.ContainsKey(mItems[5].mItemindex))
				{
					mItems[5].UpdateState(宝箱领取状态.已领取);
				}
				else
				{
					mItems[5].UpdateState(宝箱领取状态.可以领取);
				}
			}
			if (Player.玩家数据.周活跃度 >= mitemNum[mItems[6].mItemindex])
			{
				if (Player.玩家数据.周活跃领奖.ContainsKey(mItems[5].mItemindex))
				{
					mItems[5].UpdateState(宝箱领取状态.已领取);
				}
				else
				{
					mItems[5].UpdateState(宝箱领取状态.可以领取);
				}
				if (Player.玩家数据.周活跃领奖.ContainsKey(mItems[6].mItemindex))
				{
					mItems[6].UpdateState(宝箱领取状态.已领取);
				}
				else
				{
					mItems[6].UpdateState(宝箱领取状态.可以领取);
				}
			}
		}
	}

	private void 消息处理_删除任务结果(System.IO.MemoryStream ms)
	{
		// Only reads the id and logs it; lists and rows stay unchanged.
		int taskId = ProtoBuf.Serializer.Deserialize<int>(ms);
		Debug.LogError("消息处理_删除任务结果 " + taskId);


	}

	private void 更新活跃度(System.IO.MemoryStream ms)
	{

		消息_返回活跃信息 msg = ProtoBuf.Serializer.Deserialize<消息_返回活跃信息>(ms);
		Player.玩家数据.周活跃度 = msg.周活跃度;
		Player.玩家数据.天活跃度 = msg.天活跃度;
		// Claimed chest indices are merged in as keys with the value 0 ignored. Keys are only
		// added, never removed.
		if (msg.天活跃领奖 != null)
			foreach (var item in msg.天活跃领奖)
			{
				if (!Player.玩家数据.天活跃领奖.ContainsKey(item))
					Player.玩家数据.天活跃领奖.Add(item, 0);
			}
		if (msg.周活跃领奖 != null)
			foreach (var item in msg.周活跃领奖)
			{
				if (!Player.玩家数据.周活跃领奖.ContainsKey(item))
					Player.玩家数据.周活跃领奖.Add(item, 0);
			}

		刷新活跃度();
		刷新宝箱状态();
	}

	/// <summary>
	/// 任务进度更新
	/// </summary>
	/// <param name="ms"></param>
	public void 更新任务进度(System.IO.MemoryStream ms)
	{
		MessageTipControl.Instance.EndLoading();
		消息_任务进度更新 msg = ProtoBuf.Serializer.Deserialize<消息_任务进度更新>( ms)  ;
		Player.玩家数据.更新进度(msg);
		// Progress is stored in player data before any row reads it back in Refresh.
		if(_taskList.ContainsKey(msg.任务))
		{
			_taskDetails[msg.任务].Refresh(_taskList[msg.任务]);
		}
		else
		{
			AchievementControl.Instance.消息处理_更新成就进度(msg);
		}

		GameMain.Instance.ShowAndHideTaskTip(可领任务.Count > 0);

	}

	public void 刷新每日任务回调 (System.IO.MemoryStream ms)
	{
		//刷新每日任务
		消息_每日任务刷新 msg = ProtoBuf.Serializer.Deserialize<消息_每日任务刷新>(ms);
		// New ids are appended without duplicates. 每日随机种族任务 also replaces the race list in both
		// places.
		foreach(任务枚举 item in msg.今日任务)
		{
			if (!今日任务列表.Contains(item))
			{
				今日任务列表.Add(item);
			}
			if (item == 任务枚举.每日随机种族任务)
			{
				Player.玩家数据.今日任务种族 = 今日任务种族 = msg.今日任务种族;
			}
		}
		RefreshTask();
		GameMain.Instance.ShowAndHideTaskTip(可领任务.Count > 0);
	}

	public void 重连刷新(object ob)
	{
		RefreshTask ();
	}

	public void RefreshTask()
	{
		_taskDetails.Clear();
		GameObject o;
		TaskDetail d;
		int listCount=TaskDetailList.Count;
		// Grows the pool to the task count. With 3 rows and 5 tasks, 2 are instantiated; with 5
		// rows and 3 tasks none are, and rows 3 and 4 are hidden below.
		for(int i=0;i<今日任务列表.Count - listCount;i++)
		{
			o = GameObject.Instantiate(TaskPrefab) as GameObject;
			o.transform.SetParent(scrollTrans);
			o.transform.localScale = Vector3.one;
			d = o.GetComponent<TaskDetail>();
			TaskDetailList.Add(d);
		}

		// Ascending by Index. List.Sort is not stable, so tasks with equal Index can swap places.
		今日任务列表.Sort((x, y) =>
			{
				if(_taskList[x].Index > _taskList[y].Index)
					return 1;
				else if (_taskList[x].Index < _taskList[y].Index)
					return -1;
				return 0;

			}
		);

		for (int i = 0; i < TaskDetailList.Count;i++ )
		{
			if (i < 今日任务列表.Count)
			{
				TaskDetailList[i].gameObject.SetActive(true);
				TaskDetailList[i].Refresh(_taskList[今日任务列表[i]]);
				_taskDetails.Add(今日任务列表[i], TaskDetailList[i]);
				// Rows whose reward is ready become the first child of scrollTrans.
				if (TaskDetailList[i].isGetReward)
				{
					TaskDetailList[i].transform.SetAsFirstSibling();
				}
			}
			else
			{
				TaskDetailList[i].gameObject.SetActive(false);
			}
		}
		// Resets the content to the top on every rebuild.
		scrollTrans.anchoredPosition = new Vector2(scrollTrans.anchoredPosition.x , 0f);
		GameMain.Instance.ShowAndHideTaskTip( 可领任务.Count > 0);
	}

	/// <summary>
	/// Waits one second, then turns off vertical scrolling on scrollRect.
	/// </summary>
	private IEnumerator scroll()
	{
		yield return new WaitForSeconds(1f);
		scrollRect.vertical = false;
	}

}

/// <summary>
/// Same ascending-Index order as the lambda in RefreshTask, read through TaskControl.Instance. It
/// works only after Awake and for ids in _taskList.
/// </summary>
public class TaskSortFunc : IComparer<任务枚举>
{
	#region IComparer implementation
	public int Compare (任务枚举 x, 任务枚举 y)
	{
		if(TaskControl.Instance._taskList[x].Index > TaskControl.Instance._taskList[y].Index)
			return 1;
		else if (TaskControl.Instance._taskList[x].Index < TaskControl.Instance._taskList[y].Index)
			return -1;
		return 0;
	}
	#endregion



}
