/*
 * Counts down a PK round using a TimeCounter tick every 1000 ms. startCountdown records the start
 * time and registers a counter keyed by that time. Each workingTime call shows the whole seconds
 * left, or once no time remains it unregisters the counter and calls the stop callback.
 */
using UnityEngine;

public class PKTimeCountdown : TimeCounter.TimeCounterBase
{
    private const string PKTimeCountdownKey = "PKTimeCountdown_";

    public delegate void CountdownStop();

    public GameObject mGOLblTimeCountdown;
    private CountdownStop mStop;

    private long startTime;
    private long interval = -1;

    public void startCountdown(GameObject lbl, long interval, CountdownStop stop)
    {
        mGOLblTimeCountdown = lbl;
        mStop = stop;
        this.interval = interval;


        startTime = Util.getCurrentTimeInMilliseconds();
        UnityEngine.Debug.Log("******************************* " + startTime + " " + gameObject
            + " " + TimeCounter.getTimeCounter());
        // The key includes the start time, so countdowns started in different milliseconds get
        // different keys.
        TimeCounter.getTimeCounter().registCounter(new TimeCounter.Counter(gameObject, PKTimeCountdownKey + startTime, 1000, -1));
    }

    public override void workingTime(long current)
    {
        // With an interval of 60000 and 2500 ms elapsed, 57500 remain and 57 is shown by integer
        // division. With 999 ms left, 0 is shown.
        long timeRemain = interval - (current - startTime);
        if (timeRemain <= 0)
        {
            // With no callback, the counter stays registered and this branch repeats on every
            // tick.
            if (mStop != null)
            {
                TimeCounter.getTimeCounter().unregistCounter(PKTimeCountdownKey + startTime);
                mStop();
            }
        }
        else
        {
            NGUIUtil.setLblContent(mGOLblTimeCountdown, (timeRemain / 1000) + "");
        }
    }
}
