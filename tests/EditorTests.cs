using Xunit;

/// <summary>The editor components in the host's Editor scene (ED1-ED8): the campaign map's islands
/// and a star-ocean stage set laid out from the data, and the config holders.</summary>
public class EditorTests
{
    [Fact]
    public void The_editor_scene_lays_out_the_campaign_and_star_ocean_maps_from_the_data()
    {
        using var server = new GameServer();
        using var game = new Game(server, "editor").ToTitle();
        game.Do("load Editor");
        string islands = game.Until("EditBattle", "酋长营地");
        Assert.Contains("新兵训练", islands);
        Assert.Contains("完成次数 \"0/3\"", islands);
        game.Do("call EditPveTournament.Refresh");
        string stages = game.Do("tree EditPveTournament/parTrans");
        for (int id = 101; id <= 105; id++)
            Assert.Contains("关卡库0_" + id, stages);
        game.Do("call EditPveTournament.删除关卡后刷新");
        Assert.Equal(stages, game.Do("tree EditPveTournament/parTrans"));
        string scene = game.Do("tree");
        foreach (string holder in new[] { "AIEdit", "MiscEdit", "PackDataEdit", "TaskEdit", "EditTournament" })
            Assert.Contains("\n" + holder + "\n", scene);
    }
}
