using System.Collections.Generic;
using Xunit;

/// <summary>The daily tasks, the activity chests and the achievements, from the program's start against the server.</summary>
public class TaskTests
{
    [Fact]
    public void The_days_race_task_shows_from_the_first_lobby_and_each_new_day_brings_the_days_tasks()
    {
        using var server = new GameServer(new Dictionary<string, string> { ["GAMESERVER_DAY_SECONDS"] = "30" });
        using var game = new Game(server, "tasker").NewPlayer(server, "做任务的玩家");
        int day = int.Parse(server.WaitFor(@"^daily tasks tasker: day (\d+), race ").Groups[1].Value);
        game.Do("call GameMain.EnterTask");
        Assert.Contains("Win 3 battles with a", game.Until("TaskControl/scrollTrans", "0 / 3"));
        Assert.Contains("mDailyValue \"0\"", game.Do("tree TaskControl"));
        server.WaitFor(@"^daily tasks tasker: day " + (day + 1) + ", race ", 70);
        game.Until("TaskControl/scrollTrans", "0 / 3");
    }

    [Fact]
    public void Achievements_show_their_progress_from_the_save_and_a_reached_stage_is_claimed()
    {
        using var server = new GameServer();
        using (var game = new Game(server, "achiever").NewPlayer(server, "有成就的玩家"))
        {
            game.Do("call GameMain.EnterAchievement");
            // The starter deck's power reaches the first stage (300).
            Assert.Contains("Deck Power I:", game.Until("AchievementControl/scrollTrans", "progressText \"300/300\""));
            game.Do("call AchievementItem.AchievementBtnOnClick");
            server.WaitFor(@"^achievement reward achiever 卡组战力: stage 0, 金钱 0 x200; gold \d+");
            game.Until("AchievementControl/scrollTrans", "Deck Power II:");
        }
        // The progress and the claimed stage are kept in the save: the next login shows them.
        using var again = new Game(server, "achiever").LogIn("GameMain");
        again.Do("call GameMain.EnterAchievement");
        again.Until("AchievementControl/scrollTrans", "Deck Power II:");
    }
}
