// Part of the host program that plays the Unity player: what the Tournament scene holds in the
// inspector: the weekly tournament's race marks (one per race), its reward window inside the reward
// canvas with each reward's icon in a frame and a close button, star ocean's islands (each opens after
// as many of the day's wins as its place, clicked as the inspector wires them), and the windows that
// start closed.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class TournamentParts
{
    public static void Fill(GameObject main)
    {
        SceneTournament hub = main.GetComponent<SceneTournament>();
        weekTour week = main.GetComponentInChildren<weekTour>();
        week.种族标记 = Enumerable.Range(0, (int)种族枚举.无).Select(i => Part<Image>(week.gameObject, "种族标记" + i)).ToArray();
        week.奖励窗口.transform.SetParent(week.周赛奖励Canvas.transform, false);
        // each reward's icon in a frame of its own, which the window shows or hides
        foreach (Component icon in new Component[] { week.金币奖励ICON, week.粉尘奖励ICON, week.卡牌奖励 })
            icon.transform.SetParent(week.奖励窗口.transform.Find(icon.name + "框"), false);
        // the window's close button hides the reward canvas, as the inspector wires it
        Part<Button>(week.奖励窗口, "关闭按钮").onClick.AddListener(() => week.周赛奖励Canvas.SetActive(false));
        PveTournament star = main.GetComponentInChildren<PveTournament>();
        star.mapList = Enumerable.Range(0, 5).Select(i =>
        {
            PveTourItem island = Part<PveTourItem>(star.Content.gameObject, "Island" + i);
            island.挑战需完成的关卡数 = i;
            island.gameObject.AddComponent<InspectorClick>().Method = "OnClick";
            return island;
        }).ToList();
        BoxTour box = main.GetComponentInChildren<BoxTour>();
        foreach (GameObject closed in new[] { hub.goMatch, hub.gobonus, week.周赛奖励Canvas, week.匹配中信息窗口, star.goBattleDesc, star.goBonus,
            star.失败后界面, star.TipObj, star.RuleObj, box.魔盒界面整体, box.匹配中信息窗口, box.每场奖励界面, box.总奖励界面, box.失败提示 })
            closed.SetActive(false);
    }

    static T Part<T>(GameObject parent, string path) where T : Component => parent.transform.Find(path).gameObject.GetComponent<T>();
}
