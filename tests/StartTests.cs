using Xunit;

/// <summary>The start path: the first scene, Loading with the data, Title.</summary>
public class StartTests
{
    [Fact]
    public void The_game_runs_from_its_first_scene_to_Title_with_the_data_loaded()
    {
        using var server = new GameServer();
        using var game = new Game(server, "starter");
        string title = game.ToTitle().Do("tree Title");
        Assert.Contains("textVersion \"Ver 1.0.6\"", title);
        Assert.Contains("[Scene] load Loading", game.Output);
        // The data, through the game's own lookups: the campaign, a card, a buff, an event.
        Assert.True(int.Parse(game.Do("call PveDB.获取所有战役关卡总数")) > 0);
        Assert.Contains("dCard_Unit", game.Do("call DBtools.GetCardMod 1001"));
        Assert.Contains("UnitBuffMod", game.Do("call DBtools.GetBuffMod 1"));
        Assert.Contains("EventMod", game.Do("call DBtools.GetEventMod 登场获得旷野斥候"));
    }
}
