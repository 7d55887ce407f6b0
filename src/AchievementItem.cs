/*
 * Drives one achievement row in the UI, where an achievement has several stages. Refresh parses
 * the task's JSON arrays of stage thresholds and stage reward IDs, picks the current stage from
 * the saved claimed-stage count, and reads that reward's [type, count] pairs. From these it sets
 * the slider, the progress text, the button state, the icons and any unlock layout. On a click, a
 * claimable row sends a claim message to the server and blocks further clicks for two seconds; any
 * other row hides the achievement canvas and opens the screen named by the task's skip-interface
 * value. Refresh must run before a click or ShowInfo, because both read the task and save it
 * stores.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using FistNet;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;
using 四芒星;

public class AchievementItem : MonoBehaviour
{
	public Button taskBtn;
	public Slider taskSlider;
	public Text rewardNumText;
	public Text GoText;
	public Text GetText;
	public Text FinishText;
	public Text progressText;
	public Text taskDesc;
	public Text taskDescUnLock;
	public RectTransform taskDescTran;
	public Image Icon;
	public Button IconBtn;
	public Sprite mBlueSprite;
	public Sprite mGreenSprite;
	[HideInInspector]
	public bool isGetReward;
	private T_taskBean _mAchievementInfo = new T_taskBean();
	public List<Text> listText = new List<Text>();

	private int _nowFinshCount;

	public Image UnlockIcon;
	public Button UnlockBtn;

	public 奖励类型 当前奖励类型 ;

	[HideInInspector]
	public int GotoFace;

	[HideInInspector]
	public int TaskIndex;

	private TaskSave _taskSave;

	private float 当前进度;

	public Sprite 金币Sprite;
	/// <summary>
	/// Gate against repeated claim requests: cleared when a claim is sent, set again by
	/// ClickInterval or OnEnable.
	/// </summary>
	bool 可以点击 = true;

	/// <summary>
	/// True once every stage has been claimed; Refresh sets it.
	/// </summary>
	[HideInInspector]
	public bool _isFinish;

	/// <summary>
	/// Reopens the click gate here because deactivating the object stops a running ClickInterval,
	/// which would otherwise leave clicks locked.
	/// </summary>
	private void OnEnable()
	{
		可以点击 = true;
	}

	public void Refresh(T_taskBean task, TaskSave taskSave)
	{
		this._taskSave = taskSave;
		this._mAchievementInfo = task;
		this.TaskIndex = task.Index;
		JSONArray 阶段次数 = JSON.Parse(task.TaskTimes).AsArray;
		JSONArray 阶段奖励 = JSON.Parse(task.TaskReward).AsArray;
		int 奖励ID = 0;
		// A claimed-stage count past the last threshold index means every stage is done, so the
		// last stage's reward is shown. Example: thresholds [10,50,100] with 3 claimed gives 2 <
		// 3, so reward index 2 is used; with 1 claimed, reward index 1 is used.
		if (阶段次数.Count - 1 < taskSave.已领取奖品阶段)
		{
			奖励ID = int.Parse(阶段奖励[taskSave.已领取奖品阶段 - 1]);
		}
		else
		{
			奖励ID = int.Parse(阶段奖励[taskSave.已领取奖品阶段]);
		}
		List<int> 奖励类型列表 = new List<int>();
		List<int> 奖励数量列表 = new List<int>();
		T_taskrewardBean bean = SrcFactory.t_taskrewardContainer.GetBean(奖励ID);
		// Each reward entry is a [type, count] pair. Only the first pair drives the icon and the
		// "x" count, and the second pair's type is checked by 是否有战役.
		JSONArray 奖励表 = JSON.Parse(bean.TaskReward).AsArray;
		for (int i = 0; i < 奖励表.Count; i++)
		{
			JSONArray 奖励 = 奖励表[i].AsArray;
			int 类型 = int.Parse(奖励[0]);
			int 数量 = int.Parse(奖励[1]);
			奖励类型列表.Add(类型);
			奖励数量列表.Add(数量);
		}
		// Uses the same rule as the reward pick: the last threshold when all stages are claimed,
		// otherwise the threshold at the claimed-stage index.
		int 目标进度 = (阶段次数.Count - 1 < taskSave.已领取奖品阶段) ? int.Parse(阶段次数[阶段次数.Count - 1]) : int.Parse(阶段次数[taskSave.已领取奖品阶段]);
		if (阶段次数.Count - 1 < taskSave.已领取奖品阶段)
		{
			this.taskBtn.image.enabled = false;
			this.taskBtn.enabled = false;
			this.FinishText.enabled = true;
			this.GoText.enabled = false;
			this.GetText.enabled = false;
			this.isGetReward = false;
			// Describes the final stage with its Roman numeral and threshold, and shows progress
			// as full.
			string 描述 = string.Format(LanguageTool.GetTextByKey("task" + (任务枚举)_mAchievementInfo.Id, new object[0]), AchievementControl.罗马数组[阶段次数.Count - 1], int.Parse(阶段次数[阶段次数.Count - 1]));
			this.taskDesc.text = 描述;
			this.taskDescUnLock.text = 描述;
			this.taskSlider.value = 1f;
			this.progressText.text = 目标进度 + "/" + 目标进度;
			this._isFinish = true;
			this.rewardNumText.text = "x" + 奖励数量列表[0];
		}
		else
		{
			this._isFinish = false;
			this.当前进度 = taskSave.进度;
			this.taskBtn.enabled = true;
			this.rewardNumText.text = "x" + 奖励数量列表[0];
			// Progress is a float, so the division is fractional. Past the target, both the slider
			// and the text clamp: progress 70 against target 50 gives slider 1 and "50/50".
			this.taskSlider.value = ((this.当前进度 > 目标进度) ? 1f : (this.当前进度 / 目标进度));
			this.progressText.text = (((this.当前进度 > 目标进度) ? 目标进度 : this.当前进度) + "/" + 目标进度);
			string 当前描述 = string.Format(LanguageTool.GetTextByKey("task" + (任务枚举)_mAchievementInfo.Id, new object[0]), AchievementControl.罗马数组[taskSave.已领取奖品阶段], int.Parse(阶段次数[taskSave.已领取奖品阶段]));
			this.taskDesc.text = 当前描述;
			this.taskDescUnLock.text = 当前描述;
			// Reaching the target switches to the green claim button, and isGetReward routes the
			// next click to the claim path.
			if (this.当前进度 >= 目标进度)
			{
				this.taskBtn.image.enabled = true;
				this.taskBtn.image.sprite = this.mGreenSprite;
				this.GoText.enabled = false;
				this.FinishText.enabled = false;
				this.GetText.enabled = true;
				this.isGetReward = true;
			}
			else
			{
				this.isGetReward = false;
				this.taskBtn.image.enabled = true;
				this.taskBtn.image.sprite = this.mBlueSprite;
				this.GoText.enabled = true;
				this.GetText.enabled = false;
				this.FinishText.enabled = false;
			}
		}
		this.Icon.sprite = UITool.获得奖励图标((奖励类型)奖励类型列表[0]);
		base.gameObject.SetActive(true);
		// Widens a narrow description to 610. The unlock branches below then narrow it to 530 to
		// leave room for the unlock icon.
		if (this.taskDescTran.sizeDelta.x < 600f)
		{
			this.taskDescTran.sizeDelta = new Vector2(610f, this.taskDescTran.sizeDelta.y);
		}
		// Only unfinished tasks of type 1 can show an unlock layout. Each case that matches
		// returns early, which skips the default layout at the end.
		if (this._mAchievementInfo.TaskType == 1 && !this._isFinish)
		{
			switch ((任务枚举)this._mAchievementInfo.Id)
			{
			case 任务枚举.卡组战力:
				// Shows the vault icon when this stage's threshold equals the configured vault
				// power requirement; the next check does the same for the star-sea requirement.
				if (int.Parse(阶段次数[taskSave.已领取奖品阶段]) == GameDatas.clientGameData.金库要求战力)
				{
					this.UnlockIcon.enabled = true;
					this.Icon.SetNativeSize();
					this.IconBtn.enabled = false;
					this.rewardNumText.enabled = true;
					this.UnlockIcon.sprite = CustomResources.GetSpriteByName("UI/jinku");
					this.taskDescTran.sizeDelta = new Vector2(530f, this.taskDescTran.sizeDelta.y);
					this.taskDesc.gameObject.SetActive(false);
					this.taskDescUnLock.gameObject.SetActive(true);
					return;
				}
				if (int.Parse(阶段次数[taskSave.已领取奖品阶段]) == GameDatas.clientGameData.星海解锁战力要求)
				{
					this.UnlockIcon.enabled = true;
					this.Icon.SetNativeSize();
					this.IconBtn.enabled = false;
					this.rewardNumText.enabled = true;
					this.UnlockIcon.sprite = CustomResources.GetSpriteByName("UI/xh");
					this.taskDescTran.sizeDelta = new Vector2(530f, this.taskDescTran.sizeDelta.y);
					this.taskDesc.gameObject.SetActive(false);
					this.taskDescUnLock.gameObject.SetActive(true);
					return;
				}
				break;
			case 任务枚举.拥有天堂卡牌:
				// For race-card tasks, a stage whose second reward type is 11 shows that race's
				// icon. The number appended to the path differs per race.
				if (this.是否有战役(奖励类型列表))
				{
					this.显示解锁战役("RaceIcons/mission_img_race" + 6, 奖励类型列表);
					return;
				}
				break;
			case 任务枚举.拥有蛮石卡牌:
				if (this.是否有战役(奖励类型列表))
				{
					this.显示解锁战役("RaceIcons/mission_img_race" + 1, 奖励类型列表);
					return;
				}
				break;
			case 任务枚举.拥有禅意卡牌:
				if (this.是否有战役(奖励类型列表))
				{
					this.显示解锁战役("RaceIcons/mission_img_race" + 4, 奖励类型列表);
					return;
				}
				break;
			case 任务枚举.拥有隐秘卡牌:
				if (this.是否有战役(奖励类型列表))
				{
					this.显示解锁战役("RaceIcons/mission_img_race" + 5, 奖励类型列表);
					return;
				}
				break;
			case 任务枚举.拥有帝国卡牌:
				if (this.是否有战役(奖励类型列表))
				{
					this.显示解锁战役("RaceIcons/mission_img_race" + 0, 奖励类型列表);
					return;
				}
				break;
			case 任务枚举.拥有深渊卡牌:
				if (this.是否有战役(奖励类型列表))
				{
					this.显示解锁战役("RaceIcons/mission_img_race" + 2, 奖励类型列表);
					return;
				}
				break;
			case 任务枚举.拥有冬神卡牌:
				if (this.是否有战役(奖励类型列表))
				{
					this.显示解锁战役("RaceIcons/mission_img_race" + 3, 奖励类型列表);
					return;
				}
				break;
			}
		}
		// Default layout: clears any unlock icon and swapped description that an earlier Refresh
		// may have left on this row.
		this.IconBtn.enabled = false;
		this.UnlockIcon.enabled = false;
		this.taskDesc.gameObject.SetActive(true);
		this.taskDescUnLock.gameObject.SetActive(false);
		this.Icon.SetNativeSize();
		this.rewardNumText.enabled = true;
	}

	private bool 是否有战役(List<int> 类型列表)
	{
		bool result = false;
		// Needs at least two reward pairs. Only the second pair's type matters.
		if (类型列表.Count >= 2 && 类型列表[1] == 11)
		{
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Waits two seconds once and then reopens clicks. The loop ends because the flag it tests is
	/// set inside it.
	/// </summary>
	IEnumerator ClickInterval()
	{
		while(!可以点击)
		{
			yield return new WaitForSeconds(2f);
			可以点击 = true;
		}
	}

	public void AchievementBtnOnClick()
	{
		if (this.isGetReward)
		{
			if(可以点击)
			{
				// Sends the task Id, not TaskIndex, and shows a loading indicator. The claim row
				// returns here whether or not the gate allowed the send.
				Network.Instance.GSLink.SendMsg<int>(FistNet.MsgType.C2S_领取成就奖励, this._mAchievementInfo.Id);
				可以点击 = false;
				StartCoroutine(ClickInterval());
				MessageTipControl.Instance.BeginLoading();
			}
			
			return;
		}
		// Any non-claim click hides the achievement canvas first. A skip-interface value with no
		// case below only hides the canvas.
		AchievementControl.Instance.AchievementCanvas.gameObject.SetActive(false);
		switch ((界面枚举)this._mAchievementInfo.SkipInterface)
		{
		case 界面枚举.PVP主界面:
			TaskControl.Instance.HideTask();
			GameMain.Instance.EnterPvp();
			// Closes the PVE canvas if it is still showing, so the PVP screen is not covered.
			if (ScenePVE.Instance.CanvasPVE.gameObject.activeInHierarchy)
			{
				ScenePVE.Instance.CanvasPVE.gameObject.SetActive(false);
			}
			break;
		case 界面枚举.活动主界面:
			TaskControl.Instance.HideTask();
			if (ScenePVE.Instance.CanvasPVE.gameObject.activeInHierarchy)
			{
				ScenePVE.Instance.CanvasPVE.gameObject.SetActive(false);
			}
			SceneTournament.Instance.ShowTournamentList();
			break;
		case 界面枚举.商店_卡包界面:
			TaskControl.Instance.HideTask();
			GameMain.Instance.EnterShop();
			break;
		case 界面枚举.商店_祝福神殿:
			TaskControl.Instance.HideTask();
			GameMain.Instance.EnterShop();
			ShopControl.Instance.区域显示(2);
			break;
		case 界面枚举.卡组主界面:
			TaskControl.Instance.HideTask();
			if (ScenePVE.Instance.CanvasPVE.gameObject.activeInHierarchy)
			{
				// Hands the active PVE canvas to the deck manager; null when PVE is not showing.
				GameMain.Instance.EnterDeckManager(ScenePVE.Instance.CanvasPVE.gameObject);
			}
			else
			{
				GameMain.Instance.EnterDeckManager(null);
			}
			break;
		case 界面枚举.PVE_世界地图界面:
			TaskControl.Instance.HideTask();
			GameMain.Instance.EnterPVE();
			break;
		case 界面枚举.PVE_大战役界面:
		{
			TaskControl.Instance.HideTask();
			GameMain.Instance.EnterPVE();
			// Opens campaign 1 with a second argument of 1, but only if it exists.
			战役 战役 = PveDB.获取战役(1);
			if (战役 != null)
			{
				ScenePVE.Instance.ShowWarMap(战役, 1);
			}
			break;
		}
		case 界面枚举.PVE_四芒帝国战役界面:
		{
			TaskControl.Instance.HideTask();
			// Race campaigns are found by matching their main race restriction and opened with a
			// second argument of 0.
			战役 战役2 = PveDB.所有战役.Find((战役 s) => s.主要种族限制 == (int)四芒星.种族限制.帝国);
			if (战役2 != null)
			{
				ScenePVE.Instance.ShowWarMap(战役2, 0);
			}
			break;
		}
		case 界面枚举.PVE_金色草原战役界面:
		{
			TaskControl.Instance.HideTask();
			战役 战役3 = PveDB.所有战役.Find((战役 s) => s.主要种族限制 == (int)四芒星.种族限制.摩托);
			ScenePVE.Instance.ShowWarMap(战役3, 0);
			break;
		}
		case 界面枚举.PVE_炼狱深渊战役界面:
		{
			TaskControl.Instance.HideTask();
			战役 战役4 = PveDB.所有战役.Find((战役 s) => s.主要种族限制 == (int)四芒星.种族限制.深渊);
			ScenePVE.Instance.ShowWarMap(战役4, 0);
			break;
		}
		case 界面枚举.PVE_冬神使徒战役界面:
		{
			TaskControl.Instance.HideTask();
			战役 战役5 = PveDB.所有战役.Find((战役 s) => s.主要种族限制 == (int)四芒星.种族限制.飞机);
			ScenePVE.Instance.ShowWarMap(战役5, 0);
			break;
		}
		case 界面枚举.PVE_禅意谷战役界面:
		{
			TaskControl.Instance.HideTask();
			战役 战役6 = PveDB.所有战役.Find((战役 s) => s.主要种族限制 == (int)四芒星.种族限制.和尚);
			ScenePVE.Instance.ShowWarMap(战役6, 0);
			break;
		}
		case 界面枚举.PVE_隐秘者战役界面:
		{
			TaskControl.Instance.HideTask();
			战役 战役7 = PveDB.所有战役.Find((战役 s) => s.主要种族限制 == (int)四芒星.种族限制.超人);
			ScenePVE.Instance.ShowWarMap(战役7, 0);
			break;
		}
		case 界面枚举.PVE_天堂港战役界面:
		{
			TaskControl.Instance.HideTask();
			战役 战役8 = PveDB.所有战役.Find((战役 s) => s.主要种族限制 == (int)四芒星.种族限制.美女);
			ScenePVE.Instance.ShowWarMap(战役8, 0);
			break;
		}
		}
	}

	public void ShowInfo()
	{
		// Passes the claimed-stage count so the info view can show the current stage.
		AchievementControl.Instance.ShowInfo(_mAchievementInfo,_taskSave.已领取奖品阶段);
	}

	/// <summary>
	/// Shared unlock layout: shows the given sprite as the unlock icon and swaps in the alternate
	/// description text.
	/// </summary>
	private void 显示解锁战役(string name, List<int> 解锁战役奖励类型)
	{
		this.Icon.SetNativeSize();
		this.rewardNumText.enabled = true;
		this.UnlockIcon.enabled = true;
		this.UnlockIcon.sprite = CustomResources.GetSpriteByName(name);
		this.IconBtn.enabled = false;
		this.taskDesc.gameObject.SetActive(false);
		this.taskDescUnLock.gameObject.SetActive(true);
	}
}
