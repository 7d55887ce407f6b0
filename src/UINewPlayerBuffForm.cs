/*
 * Shows the new-player notice with a countdown to the end of a 720-hour window that starts when
 * the character is created. OpenGoBuff sets the end time, draws the text, and starts a coroutine
 * that redraws it every second while the account is flagged as new. Once the flag clears, the loop
 * stops and the next draw shows the veteran notice instead.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;

public class UINewPlayerBuffForm : UnitySingleton<UINewPlayerBuffForm>
{
    public Text 新手公告Title;
    public Text 新手公告文本;
    DateTime 当前的时间;
    DateTime 结束时间;
    double InterHour;
    /// <summary>
    /// The window length: 720 hours, which is 30 days.
    /// </summary>
    double totalhour = 720;
    long totalsec = 2592000;

    public void OpenGoBuff()
    {
        this.gameObject.SetActive(true);
        // 结束时间 has to be set before the first draw, since 倒计时 measures the time left against it.
        结束时间 = Player.玩家数据.角色创建时间.AddHours(totalhour);
        StartCoroutine(UpdateTime());
        显示文本内容();
    }

    IEnumerator UpdateTime()
    {
        while (Player.玩家数据.新手账号)
        {
            当前的时间 = DateTime.Now;
            double hour = (当前的时间 - Player.玩家数据.角色创建时间).TotalHours;
            InterHour = totalhour - hour;
            显示文本内容();
            yield return new WaitForSeconds(1f);
        }
    }

    public void 显示文本内容()
    {
        if (Player.玩家数据.新手账号)
        {
            当前的时间 = DateTime.Now;
            double hour = (当前的时间 - Player.玩家数据.角色创建时间).TotalHours;
            InterHour = totalhour - hour;
            新手公告Title.text = LanguageTool.GetTextByKey("新手世界");
            新手公告文本.text = string.Format(LanguageTool.GetTextByKey("新玩家提示"), 倒计时());
        }
        else
        {
            新手公告Title.text = LanguageTool.GetTextByKey("真理世界");
            新手公告文本.text = LanguageTool.GetTextByKey("老玩家提示");
        }
    }

    public string 倒计时()
    {
        string times = string.Empty;
        TimeSpan t1 = new TimeSpan(当前的时间.Ticks);
        TimeSpan t2 = new TimeSpan(结束时间.Ticks);
        // Duration makes the gap positive even after the end time has passed.
        TimeSpan t = t1.Subtract(t2).Duration();
        // InterHour picks the format: over 24 hours left shows days and hours, under 1 shows
        // minutes and seconds, and anything else shows hours, minutes and seconds. Example: 50.5
        // hours left gives 2 days 2 hours.
        if (InterHour > 24)
        {
            times = t.Days.ToString() + LanguageTool.GetTextByKey("天") + t.Hours.ToString() + LanguageTool.GetTextByKey("小时");
        }
        else if (InterHour < 1)
        {
            times = t.Minutes.ToString() + LanguageTool.GetTextByKey("分") + t.Seconds.ToString() + LanguageTool.GetTextByKey("秒");
        }
        else
        {
            times = t.Hours.ToString() + LanguageTool.GetTextByKey("小时") + t.Minutes.ToString() + LanguageTool.GetTextByKey("分") + t.Seconds.ToString() + LanguageTool.GetTextByKey("秒");
        }
        return times;
    }

}
