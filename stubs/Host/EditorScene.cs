// Part of the host program that plays the Unity player: the Editor scene, where the game's editor
// components stand with the data the editor gave them (the campaigns, the three star-ocean stage
// sets, the misc, pack and task configs). It is loaded with the host command "load Editor" once the
// game has loaded its data (from Title on).
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class EditorScene
{
    public static void Register()
    {
        SceneManager.Register("Editor", () =>
        {
            EditBattle.所有战役 = PveDB.所有战役;
            EditPveTournament.活动关卡库[0] = GameDatas.普通远征星海信息.关卡列表;
            EditPveTournament.活动关卡库[1] = GameDatas.噩梦远征星海信息.关卡列表;
            EditPveTournament.活动关卡库[2] = GameDatas.地狱远征星海信息.关卡列表;
            new GameObject("EditBattle", typeof(EditBattle));
            new GameObject("EditPveTournament", typeof(EditPveTournament));
            new GameObject("EditTournament", typeof(EditTournament), typeof(EditResourceName));
            new GameObject("AIEdit", typeof(AIEdit)).GetComponent<AIEdit>().AI配置表 = new AIdatas();
            new GameObject("MiscEdit", typeof(MiscEdit)).GetComponent<MiscEdit>().杂项配置表 = GameDatas.clientGameData;
            new GameObject("PackDataEdit", typeof(PackDataEdit)).GetComponent<PackDataEdit>().卡包配置表 = GameDatas.ShopPackList.ToArray();
            new GameObject("TaskEdit", typeof(TaskEdit)).GetComponent<TaskEdit>().任务配置表 = GameDatas.TaskConfigInfo;
        });
    }
}
