/*
 * The Achievement scene's controller. It lists the achievements (the t_task rows that are not
 * daily tasks, TaskType != 0) as AchievementItem rows with the player's progress, applies the
 * progress pushes that TaskControl hands on, and handles the reply to C2S_领取成就奖励. The progress
 * is the player's save's 成就进度, which the login brings and the pushes keep current.
 */
using System.Collections.Generic;
using System.IO;
using FistNet;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;

public class AchievementControl : MonoBehaviour
{
	public static string[] 罗马数组 = new string[] { "I", "II", "III", "IV", "V", "VI", "VII", "VIII", "IX", "X" };

	public static AchievementControl Instance;

	public Canvas AchievementCanvas;
	public Button CloseBtn;
	public RectTransform scrollTrans;

	GameObject AchievementPrefab;
	/// <summary>
	/// One row per achievement, keyed by its task id. It is filled once in Start in AchievementFunc
	/// order, and Refresh walks it on every update.
	/// </summary>
	Dictionary<任务枚举, AchievementItem> 成就列表 = new Dictionary<任务枚举, AchievementItem>();

	void Awake()
	{
		Instance = this;
		AchievementPrefab = CustomResources.GetPrefabByName("AchievementPrefab");
	}

	void Start()
	{
		CloseBtn.onClick.AddListener(Hide);
		Network.注册消息(MsgType.S2C_领取成就奖励结果, 消息处理_领取成就奖励结果);
		List<T_taskBean> list = SrcFactory.t_taskContainer.GetList.FindAll((T_taskBean t) => t.TaskType != 0);
		list.Sort(new AchievementFunc());
		foreach (T_taskBean task in list)
		{
			// Dictionary.Add throws if two task rows share an id, so the task ids must be unique.
			成就列表.Add((任务枚举)task.Id, UITool.生成对象(AchievementPrefab, scrollTrans).GetComponent<AchievementItem>());
		}
		// Refresh runs before the canvas is hidden, so the claimable tip is set at start even if
		// the screen is never opened.
		Refresh();
		AchievementCanvas.gameObject.SetActive(false);
	}

	public void Show()
	{
		AchievementCanvas.gameObject.SetActive(true);
		Refresh();
	}

	public void Hide()
	{
		AchievementCanvas.gameObject.SetActive(false);
	}

	void Refresh()
	{
		bool 可领 = false;
		foreach (KeyValuePair<任务枚举, AchievementItem> item in 成就列表)
		{
			item.Value.Refresh(SrcFactory.t_taskContainer.GetBean((int)item.Key), 取得进度(item.Key));
			// The rows are OR-ed: a single row with a claimable reward turns the tip on.
			可领 |= item.Value.isGetReward;
		}
		UITool.isAchievementTip = 可领;
		GameMain.Instance.ShowAndHideAchievementTip(可领);
	}

	/// <summary>
	/// A task missing from the save gets a fresh TaskSave that is stored in the save, so later
	/// progress and claim updates change that same object.
	/// </summary>
	TaskSave 取得进度(任务枚举 任务)
	{
		TaskSave save;
		if (!Player.玩家数据.成就进度.TryGetValue(任务, out save))
		{
			save = new TaskSave();
			Player.玩家数据.成就进度.Add(任务, save);
		}
		return save;
	}

	//显示该阶段的奖励
	public void ShowInfo(T_taskBean task, int 阶段)
	{
		JSONArray 阶段奖励 = JSON.Parse(task.TaskReward).AsArray;
		// The stage is clamped to the last entry. For example, stage 5 with three stage rewards
		// shows index 2.
		T_taskrewardBean bean = SrcFactory.t_taskrewardContainer.GetBean(int.Parse(阶段奖励[Mathf.Min(阶段, 阶段奖励.Count - 1)]));
		JSONArray arr = JSON.Parse(bean.TaskReward).AsArray;
		List<int> 奖励类型列表 = new List<int>();
		List<int> 奖励数量列表 = new List<int>();
		for (int i = 0; i < arr.Count; i++)
		{
			// Each reward entry is a two-element array of type and amount.
			奖励类型列表.Add(int.Parse(arr[i].AsArray[0]));
			奖励数量列表.Add(int.Parse(arr[i].AsArray[1]));
		}
		MessageBox.显示奖励类型弹窗(奖励类型列表, 奖励数量列表);
	}

	public void 消息处理_更新成就进度(消息_任务进度更新 msg)
	{
		// The pushed value replaces the stored progress; it is not added to it.
		取得进度(msg.任务).进度 = msg.进度;
		Refresh();
	}

	void 消息处理_领取成就奖励结果(MemoryStream ms)
	{
		// Loading ends before the result check, so it also clears when the claim fails.
		MessageTipControl.Instance.EndLoading();
		消息_领取任务结果 msg = ProtoBuf.Serializer.Deserialize<消息_领取任务结果>(ms);
		if (msg.结果 != 领取任务结果枚举.成功)
		{
			MessageBox.ShowMessage("提示", "领取任务奖励失败");
			return;
		}
		// Only a successful claim moves on to the next stage; Refresh then recomputes the rows and
		// the tip.
		取得进度(msg.任务).已领取奖品阶段++;
		Refresh();
		MessageBox.显示奖励(msg.领取结果列表);
		Player.获取奖励(msg.领取结果列表, true);
	}
}
