/*
 * Runs the game's timers. Root calls Update once a frame with the seconds that frame took.
 */
using System.Collections.Generic;

public class TimerManager : Singleton<TimerManager>
{
    private List<Timer> timers = new List<Timer>();

    /// <summary>
    /// A timer that ticks first after delay + interval seconds, then every interval seconds if
    /// repeat is set.
    /// </summary>
    public Timer NewTimer(int interval, int delay, bool repeat)
    {
        Timer timer = new Timer(interval, delay, repeat);
        timers.Add(timer);
        return timer;
    }

    public void Update(float deltaTime)
    {
        foreach (Timer timer in timers.ToArray())
        {
            if (!timer.Tick(deltaTime))
            {
                timers.Remove(timer);
            }
        }
    }
}
