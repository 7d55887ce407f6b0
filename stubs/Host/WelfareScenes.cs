// Part of the host program that plays the Unity player: the welfare panel's prefabs and the Task
// scene, with the inspector lists their scripts can't run without (the panel's four tabs, the
// points page's reward anchors, the seven activity chests and their tips).
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class WelfareScenes
{
    public static void Register()
    {
        // Tabs: the month card (shown first), the seven-day sign-in, the level gifts (no form) and the points exchange (made by Show).
        Resources.Prefabs["Prefabs/UI/UIBoonForm"] = p =>
        {
            UIBoonForm boon = p.AddComponent<UIBoonForm>();
            boon._Toggles = Enumerable.Range(0, 4).Select(i => Child(p, "Toggle" + i).AddComponent<Toggle>()).ToArray();
            boon._ToggleIcons = boon._Toggles.Select(t => Child(t.gameObject, "Icon").AddComponent<Image>()).ToArray();
            boon._BoonFace = new[] { Child(p, "MonthCard"), Child(p, "SignInOfWeek"), Child(p, "LevelGift"), null };
            boon._BoonFace[0].AddComponent<UIMonthCardOfBoonForm>();
            boon._BoonFace[1].AddComponent<UISignInOfBoonForm>();
            for (int i = 0; i < 3; i++)
            {
                boon._Toggles[i].isOn = boon._ToggleIcons[i].enabled = i == 0;
                boon._BoonFace[i].SetActive(i == 0);
            }
            boon._Toggles[3].isOn = boon._ToggleIcons[3].enabled = false;
        };
        // A page shows one to four rewards, each under the anchor of its place.
        Resources.Prefabs["Prefabs/UI/UIIntegrationForm"] = p =>
        {
            UIIntegrationForm form = p.AddComponent<UIIntegrationForm>();
            form.OneCard = Anchors(p, "OneCard", 1);
            form.TwoCard = Anchors(p, "TwoCard", 2);
            form.ThreeCard = Anchors(p, "ThreeCard", 3);
            form.FourCard = Anchors(p, "FourCard", 4);
        };
    }

    /// <summary>The Task scene: the task list and the activity chests (five of the day, two of the week, as t_active).</summary>
    public static void TaskScene()
    {
        TaskControl task = new GameObject("TaskControl", typeof(TaskControl)).GetComponent<TaskControl>();
        Sprite[] sprites = new[] { "box_day", "box_day_open", "box_week", "box_week_open" }.Select(Resources.Load<Sprite>).ToArray();
        for (int i = 1; i <= 7; i++)
        {
            TaskBoxItem box = Child(task.TaskCanvas.gameObject, "Box" + i).AddComponent<TaskBoxItem>();
            box.mItemindex = i;
            box.当前类型 = i <= 5 ? 宝箱类型.日宝箱 : 宝箱类型.周宝箱;
            box.宝箱图片资源 = sprites;
            // the chest's tip, closed until the chest is tapped: its two reward icons, each with its count
            TaskBoxDes tip = box.boxdes;
            tip.transform.SetParent(box.Tipsbox.transform, false);
            tip.IconObj = Enumerable.Range(0, 2).Select(n => Child(tip.gameObject, "Icon" + n)).ToArray();
            tip.IconImage = tip.IconObj.Select(o => o.AddComponent<Image>()).ToArray();
            tip.IconText = tip.IconObj.Select(o => Child(o, "Num").AddComponent<Text>()).ToArray();
            box.Tipsbox.SetActive(false);
            task.mItems.Add(box);
        }
    }

    static Transform[] Anchors(GameObject p, string name, int count)
    {
        return Enumerable.Range(0, count).Select(i => Child(p, name + i).transform).ToArray();
    }

    /// <summary>A new child: inert under a prefab, live in a scene.</summary>
    static GameObject Child(GameObject parent, string name)
    {
        return parent.transform.Find(name).gameObject;
    }
}
