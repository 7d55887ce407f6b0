/*
 * One timer of TimerManager; mTickHandler is called on each tick.
 */
public class Timer
{
    public Callback mTickHandler;

    private float interval;
    private float left;
    private bool repeat;

    public Timer(float interval, float delay, bool repeat)
    {
        this.interval = interval;
        this.left = delay + interval;
        this.repeat = repeat;
    }

    /// <summary>
    /// Advances the timer; false once a timer that does not repeat has ticked.
    /// </summary>
    public bool Tick(float deltaTime)
    {
        left -= deltaTime;
        if (left > 0)
        {
            return true;
        }
        left += interval;
        if (mTickHandler != null)
        {
            mTickHandler();
        }
        return repeat;
    }
}
