/*
 * Runs the PVE screens: it switches between the world map and a campaign's war map, keeps the
 * player's current campaign and its record, and applies the server's PVE battle result. Awake sets
 * the static Instance, initializes both maps and registers the result handler, so it must run
 * before anything uses ScenePVE.Instance. The chosen campaign and map index are saved per account
 * in PlayerPrefs. A win updates or creates the player's stage record, grants money and card
 * rewards for the first three wins, then either shows the reward through WarMap or continues the
 * tutorial.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.IO;
using System.Text;
using ProtoBuf;
using FistNet;
using Random = UnityEngine.Random;

public class ScenePVE : MonoBehaviour {

    private static ScenePVE _Instance = null;

    public static ScenePVE Instance {
        get {
            return _Instance;
        }
    }

    public Canvas CanvasPVE;
    public WorldMap worldMap;
    public WarMap warMap;
    public TweenScale taskTipScale;
    public TweenScale deckTipScale;
    public TweenScale shopTipScale;
    public bool isCanPlayTaskTip = false;
    private int 金钱奖励;
    /// <summary>
    /// Static outcome of the latest result message: false on a loss, true once a win has been
    /// received.
    /// </summary>
    public static bool PVE战斗结果;

    public List<Text> listText = new List<Text>();
    private StringBuilder sb = new StringBuilder();
    private void Awake() {
        _Instance = this;
        worldMap.Init();
        warMap.Init();
        Network.注册消息(MsgType.S2C_PVE关卡战斗结果, 消息处理_PVE关卡战斗结果);
    }

    private void Start() {
        // The canvas starts hidden; Show or ShowWarMap make it visible.
        CanvasPVE.gameObject.SetActive(false);
    }

    //战斗之前调用的接口
    public void Show() {
        ShowWarMap(Player.当前战役);
        CanvasPVE.gameObject.SetActive(true);
        ShowOrHideAchievement(UITool.isAchievementTip);
        if (GameMain.iNewPlayerStep == 3 ) {
            if (Guide.Instance != null) {
                Guide.Instance.新手引导(2);
            }
        }
    }

    //返回大厅接口
    public void BackHome()  {
        // From the war map, leaving closes the PVE canvas and saves the map position; from the
        // world map it only returns to the war map.
        if (warMap.gameObject.activeInHierarchy == true) {
            CanvasPVE.gameObject.SetActive(false);
            warMap.SavePosition();
        }  else  {
            worldMap.gameObject.SetActive(false);
            warMap.gameObject.SetActive(true);
        }
    }

    //显示战役地图
    public void ShowWarMap(战役 war, int type = 0) {
        // A null campaign falls back to the first entry of PveDB.所有战役, which also becomes
        // Player.当前战役.
        if (war == null) {
            Player.当前战役 = PveDB.所有战役[0];
            war = PveDB.所有战役[0];
        }
        else {
            Player.当前战役 = war;
        }

        //设置当前进入的战役编号
        PlayerPrefs.SetInt(ClientSetting.Account + "WarIndex", war.编号);

        //设置当前战役记录
        Player.当前战役记录 = null;
        // Takes the first record whose 战役编号 matches, skipping null entries; stays null if there is
        // none.
        foreach (玩家战役记录 item in Player.玩家数据.战役记录列表)  {
            if (item != null && item.战役编号 == war.编号) {
                Player.当前战役记录 = item;
                break;
            }
        }

        // Rebuilds the map only when the campaign changes, otherwise just refreshes it.
        if (warMap.war != war)  {
            warMap.war = war;
            warMap.Create();
        }
        else {
            warMap.Refresh();
        }
        //   更新位置
        if (type == 1) {
            warMap.ShowWarDesc();
            warMap.mapIndex = 0;
        }else {
            warMap.CloseDesc();
        }
        PlayerPrefs.SetInt(ClientSetting.Account + "MapIndex", warMap.mapIndex);
        PlayerPrefs.Save();
        warMap.gameObject.SetActive(true);
        worldMap.gameObject.SetActive(false);
        CanvasPVE.gameObject.SetActive(true);

        //显示进入该战役的红点
        for (int i = 0; i < Player.玩家数据.战役记录列表.Count; i++) {
            玩家战役记录 记录 = Player.玩家数据.战役记录列表[i];
            if (记录.已进入 == false) {
                //显示刚进入提示
                    UITool.PlayTween(warMap.EnterWorldTipScale);
                break;
            }
        }


    }

    //显示大地图
    public void ShowWorldMap() {
        warMap.SavePosition();
        worldMap.Refresh();
        worldMap.gameObject.SetActive(true);
        warMap.gameObject.SetActive(false);
        CanvasPVE.gameObject.SetActive(true);
        //进入所有战役的红点
        for (int i = 0; i < Player.玩家数据.战役记录列表.Count; i++) {
            玩家战役记录 记录 = Player.玩家数据.战役记录列表[i];
            if (记录.已进入 == false) {
                记录.已进入 = true;
                Network.Instance.GSLink.SendMsg<int>(MsgType.C2S_去掉战役红点, 1);
                break;
            }
        }
        WarMap.Instance.EnterWorldTipScale.gameObject.SetActive(false);
    }

    public void ShowOrHideAchievement(bool b) {
        taskTipScale.enabled = b;
        taskTipScale.gameObject.SetActive(b);
        if (b) {
            taskTipScale.ResetToBeginning();
            taskTipScale.PlayForward();
        }
    }


    public void 消息处理_PVE关卡战斗结果(MemoryStream ms) {
        GameMain.IsBattleOver = true;
        Debug.Log("消息处理_PVE关卡战斗结果  "+ GameMain.IsBattleOver);
        GameMain.战斗前页面 = 战斗前页面类型.PVE;
        // The challenge total is raised before the result is read, so losses count as well.
        Player.玩家数据.总挑战次数 += 1;
        PVE关卡结果 结果 = Serializer.Deserialize<PVE关卡结果>(ms);

        if (结果.是否获胜 == false) {
            //战斗失败
            PVE战斗结果 = false;
            // On a loss during the tutorial, step 2 goes back to guide 1 and step 5 to guide 4;
            // otherwise 新手引导中 is set to true.
            if (Guide.Instance != null && GameMain.新手引导中) {
                if (GameMain.iNewPlayerStep == 2) {
                    Guide.Instance.新手引导(1);
                }
                else if (GameMain.iNewPlayerStep == 5) {
                    Guide.Instance.新手引导(4);
                }
            }
            else {
                GameMain.新手引导中 = true;
            }
            return;
        }
        //先刷新 卡牌获胜统计
        Player.RefreshCardsWinRecord();
        PVE战斗结果 = true;

        sb.Append("PVE_").Append(结果.战役ID).Append("_").Append(结果.关卡ID);

        战役 战役 = PveDB.获取战役(结果.战役ID);
        // Unknown campaign or stage ids stop here without touching any record or reward.
        if (战役 == null) {
            return;
        }
        关卡 关卡 = 战役.获取关卡(结果.关卡ID);
        if (关卡 == null) {
            return;
        }

        玩家关卡记录 记录 = Player.获取玩家关卡记录(结果.战役ID, 结果.关卡ID);
        // A first result on a stage creates its record with 挑战次数 1 and adds it to the existing
        // campaign record, or to a new one already marked 已进入.
        if (记录 == null) {
            记录 = new 玩家关卡记录();
            记录.挑战次数 = 1;
            记录.编号 = 结果.关卡ID;
            关卡 获取的关卡 = 战役.获取关卡(结果.关卡ID);
            if (获取的关卡 != null && 获取的关卡.关卡类型 == (int)关卡类型.小岛) {
                记录.是小岛 = true;
            }

            玩家战役记录 找到的战役记录 = Player.玩家数据.获取战役记录(结果.战役ID);
            if (找到的战役记录 != null) {
                找到的战役记录.增加关卡记录(记录);

            }
            else {
                玩家战役记录 新战役记录 = new 玩家战役记录();
                新战役记录.已进入 = true;
                新战役记录.战役编号 = 结果.战役ID;
                新战役记录.增加关卡记录(记录);
                Player.玩家数据.战役记录列表.Add(新战役记录);
            }
        }

        记录.胜利次数++;

        // Any win resets the per-account loss counter key to 0.
        PlayerPrefs.SetInt(ClientSetting.Account + "当前负场",0);

        // Rewards come only for the first three wins: win 1 uses the 首胜 fields, 2 the 两胜 fields, 3
        // the 三胜 fields; from the fourth win the handler returns before 总获胜次数 is counted.
        if (记录.胜利次数 > 3) {
            return;
        }
        List<int> 额外奖励 = null;
        Player.玩家数据.总获胜次数++;
        if (记录.胜利次数 == 1) {
            金钱奖励 = 关卡.首胜奖励金钱数;
            额外奖励 = 关卡.首胜奖励卡牌编号;
        }
        if (记录.胜利次数 == 2) {
            金钱奖励 = 关卡.两胜奖励金钱数;
            额外奖励 = 关卡.两胜奖励卡牌编号;
        }
        if (记录.胜利次数 == 3) {
            金钱奖励 = 关卡.三胜奖励金钱数;
            额外奖励 = 关卡.三胜奖励卡牌编号;
        }

        // Totals of 1, 5, 10, 15 and 20 wins are reported to StatisticsSelriFen.PVELevel.
        switch (Player.玩家数据.总获胜次数) {
            case 1:
                StatisticsSelriFen.PVELevel(1);
                break;
            case 5:
                StatisticsSelriFen.PVELevel(5);
                break;
            case 10:
                StatisticsSelriFen.PVELevel(10);
                break;
            case 15:
                StatisticsSelriFen.PVELevel(15);
                break;
            case 20:
                StatisticsSelriFen.PVELevel(20);
                break;
        }


        Player.增加金币(金钱奖励);

        WarMap.Instance.刷新金币();
        // After a reconnect during battle with 重返教程 set, the reward view is skipped and the
        // coroutine waits for the tutorial flag to clear.
        if (Guide.Instance != null && UITool.重返教程 && UITool.isReset==重连情况枚举.战斗掉线重连) {
            StartCoroutine(等待退出战斗进行新手教程());
            return;
        }
        // On the very first challenge at tutorial step 2 the reward is shown through GameMain and
        // guide step 1 follows; otherwise listeners get 玩家数据更新 and WarMap grants money and cards.
        if (GameMain.iNewPlayerStep == 2 && Guide.Instance != null &&  Player.玩家数据.总挑战次数 ==1) {
            CanvasPVE.gameObject.SetActive(false);
            GameMain.Instance.打开奖励界面(金钱奖励, a => {
                CanvasPVE.gameObject.SetActive(false);
                Guide.Instance.新手引导(1);
            }, 0);
        }
        else {
            FOTEventDispatch.BroardcastEvent(EventType.玩家数据更新, null);
            WarMap.Instance.发放奖励(金钱奖励, 额外奖励);
        }
    }

    private IEnumerator 等待退出战斗进行新手教程() {
        // Polls every half second until 新手引导中 turns false, then hides the canvas and resumes the
        // tutorial.
        while (GameMain.新手引导中) {
            yield return new WaitForSeconds(0.5f);
        }
        CanvasPVE.gameObject.SetActive(false);
        Guide.Instance.重返新手教程();
    }
}
