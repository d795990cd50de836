/*
 * Shows the time left in the arena season, or in the current season week when seasonWeekTimer is
 * set, as a single count in the largest whole unit (days, hours, minutes, or "<1"). Exactly one of
 * the three unit objects is switched on next to the shared amount label. After each refresh a
 * coroutine sleeps until about when the shown count should drop, plus a five-second margin, and
 * then calls UpdateTimeLeft again, so the refresh keeps repeating.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SeasonTimerController : MonoBehaviour
{
    
    private const int HOURS_PER_DAY = 24;
	private const int MINS_PER_HOUR = 60;
	private const int SECS_PER_MINUTE = 60; 
	private const int MILLS_PER_SEC = 1000;
    /// <summary>
    /// Extra seconds added to every wait, so the refresh lands just after the boundary and not just
    /// before it.
    /// </summary>
    private const int SAFETY_SECS = 5;
	private const int MINS_LIMIT_TO_UPDATE = 60;

    public GameObject daysObject;
    public GameObject hoursObject;
    public GameObject minsObject;
    public bool seasonWeekTimer = false;
	public Text amountLabel;
    /// <summary>
    /// Handle to the pending refresh coroutine; UpdateTimeLeft stops it before starting a new one,
    /// so only one refresh chain runs.
    /// </summary>
    private Coroutine updateCR;
        
	void OnEnable()
    {
        // Refreshes right away on every enable, which also restarts the wait chain.
        UpdateTimeLeft();
	}

    public void UpdateTimeLeft()
    {
        if (updateCR != null)
            StopCoroutine(updateCR);

        long milliSecondsLeft = seasonWeekTimer ? DisposableSingleton<ArenaSeasonManager>.instance.seasonWeekRemainingTime : DisposableSingleton<ArenaSeasonManager>.instance.seasonRemainingTime;
        
        // Example: 5,400,000 ms gives 5400 s, then 90 minutes, 1.5 hours and 0.0625 days, so the
        // hours branch shows "1".
        float minutesLeft = (milliSecondsLeft / (float) MILLS_PER_SEC) / MINS_PER_HOUR;
        float hoursLeft = minutesLeft / MINS_PER_HOUR;
        float daysLeft = hoursLeft / HOURS_PER_DAY;
 
        // All three unit objects are hidden first; the branch below switches exactly one back on.
        daysObject.SetActive(false);
        hoursObject.SetActive(false);
        minsObject.SetActive(false);

        Log.Debug("Time left: mins: {0} , hours: {1} , days: {2} , tot.{3} ", minutesLeft, hoursLeft, daysLeft, DisposableSingleton<ArenaSeasonManager>.instance.seasonRemainingTime);
        
        // Checks the largest unit first. Example: 4440 minutes is 3.08 days, so "3" is shown with
        // the days object.
        if (Mathf.FloorToInt(daysLeft) > 0) {
			daysObject.SetActive(true);
			amountLabel.text = Mathf.FloorToInt(daysLeft).ToString();
		}
		else if (Mathf.FloorToInt(hoursLeft) > 0)
		{
			hoursObject.SetActive(true);
			amountLabel.text = Mathf.FloorToInt(hoursLeft).ToString();
		}
		else if (Mathf.FloorToInt(minutesLeft) > 0) {
			minsObject.SetActive(true);
			amountLabel.text = Mathf.FloorToInt(minutesLeft).ToString();
		} else {
			minsObject.SetActive(true);
			amountLabel.text = "<1";
		}
			
		// At 90 minutes left this waits 30 minutes plus 5 s, until the shown hour count drops;
		// under 60 minutes it waits 1 minute plus 5 s.
		float minutesToWait = (minutesLeft < MINS_LIMIT_TO_UPDATE) ? 1 : (Mathf.FloorToInt(daysLeft) > 0 ? minutesLeft % (MINS_PER_HOUR * HOURS_PER_DAY) : minutesLeft % MINS_PER_HOUR);
        updateCR = StartCoroutine(UpdateStatusTimer(minutesToWait));
    }

    /// <summary>
    /// Waits the given minutes converted to seconds, plus SAFETY_SECS, then calls UpdateTimeLeft,
    /// which schedules the next wait.
    /// </summary>
    IEnumerator UpdateStatusTimer(float mins)
    {
        // A negative wait logs a warning and ends the chain without scheduling another refresh.
        if (mins < 0)
        {
            Log.Warning("Error: Remaining time for SeasonChunkUpdate is invalid");
            yield break;
        }
        yield return new WaitForSeconds((mins * SECS_PER_MINUTE) + SAFETY_SECS);
        UpdateTimeLeft();
       
    }
}
