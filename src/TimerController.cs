/*
 * Shows a countdown in the Text component on the same object. Start picks one formatter for the
 * chosen FormatType and localizes the prefix and end message. After SetEndTime stores a deadline,
 * each Update works out the seconds left against TimeUtility.ServerTs and hands them to that
 * formatter. When time runs out, it raises onReachedZero, shows the end message or a zero reading,
 * and clears endTime so the timer stays idle until a new deadline is set.
 */
using UnityEngine;
using UnityEngine.UI;


[RequireComponent(typeof(Text))]
public class TimerController : MonoBehaviour {

    /// <summary>
    /// Prefix placed before every reading; when additionalTextIsLocKey is set, it holds a
    /// localization key until Start replaces it.
    /// </summary>
    public string additionalText = string.Empty;
    public string timeStamp;
    public string messageWhenReacheZero;

    public bool messageWhenReachZeroIslocKey;
    public bool additionalTextIsLocKey;

    public enum FormatType
    {
        DhmsFormatType,
        HmsFormatType,
        MsFormatType,
        OnlySeconds
    }


    // Function to be called from outside when reaching zero
    public delegate void ReachedZeroHandler();
    /// <summary>
    /// Raised from Update in the frame the deadline passes; endTime is cleared in that same frame,
    /// so it fires once per deadline.
    /// </summary>
    public event ReachedZeroHandler onReachedZero;
    private delegate void UpdateTimeDelegate(float tempEndTime);
    /// <summary>
    /// Represents the method which is used to update timer (according to day/hour etc.)
    /// </summary>
    private UpdateTimeDelegate UpdateTime;

    // Expiration time for the timer
    protected long endTime;

    // Used to display the timer value.
    protected Text text;

    public FormatType formatType;


    void Start()
    {
        text = GetComponent<Text>();

        text.text = string.Empty;

        // The formatter is bound once here, so changing formatType after Start has no effect; any
        // unlisted value falls back to the days format.
        switch (formatType)
        {
            case FormatType.OnlySeconds:
                {
                    UpdateTime = UpdateOnlySeconds;
                    break;
                }
            case TimerController.FormatType.MsFormatType:
                {
                    UpdateTime = UpdateMsFormat;
                    break;
                }
            case TimerController.FormatType.HmsFormatType:
                {
                    UpdateTime = UpdateHmsFormat;
                    break;
                }
            case TimerController.FormatType.DhmsFormatType:
                {
                    UpdateTime = UpdateDhmsFormat;
                    break;
                }
            default:
                {
                    UpdateTime = UpdateDhmsFormat;
                    break;
                }
        }

        SetAdditionalTexts();
    }


    void SetAdditionalTexts()
    {
        if (!string.IsNullOrEmpty(additionalText) && additionalTextIsLocKey)
        {
            // Overwrites the field with the translated text, so later reads get the localized
            // string rather than the key.
            additionalText = Singleton <AppLocalization>.instance.Get(additionalText);
        }

        if (!string.IsNullOrEmpty(messageWhenReacheZero) && messageWhenReachZeroIslocKey)
        {
            messageWhenReacheZero = Singleton<AppLocalization>.instance.Get(messageWhenReacheZero);
        }
    }
    /// <summary>
    /// The value is on the same clock as TimeUtility.ServerTs; 0 means no timer and makes Update
    /// return at once.
    /// </summary>
    public void SetEndTime(long endTime)
    {
        this.endTime = endTime;
    }

    public long GetEndTime()
    {
        return endTime;
    }

    protected virtual void Update()
    {
        // No end time
        if (endTime == 0)
            return;

        // The difference is divided by 1000 and treated as seconds by every formatter, e.g. a
        // deadline 90500 ahead gives 90.5.
        float tempEndTime = (endTime - TimeUtility.ServerTs)  / 1000f;

        if (tempEndTime <= 0)
        {
            if (onReachedZero != null)
                onReachedZero();

            if (!string.IsNullOrEmpty(messageWhenReacheZero))
            {
                text.text = string.Format("{0} {1}", additionalText, messageWhenReacheZero);
            }
            else
            {
                // Without an end message the formatter shows an all-zero reading, e.g. " 0:00:00"
                // in the hours format with an empty prefix.
                UpdateTime(0);
            }
            endTime = 0;
        }
        else
        {
            UpdateTime(tempEndTime);
        }
    }

    protected void UpdateDhmsFormat(float tempEndTime)
    {
        // Splits the seconds by flooring and subtracting each unit. For example, 90061 gives 1 day
        // and shows only "1 day", while 3725 gives 1:02:05. Seconds are floored, so 0.9 left shows
        // as 0.
        int days = Mathf.FloorToInt(tempEndTime / 86400);
        tempEndTime -= days * 3600 * 24;
        int hours = Mathf.FloorToInt(tempEndTime / 3600);
        tempEndTime -= hours * 3600;
        int minutes = Mathf.FloorToInt(tempEndTime / 60);
        tempEndTime -= minutes * 60;
        int seconds = Mathf.FloorToInt(tempEndTime);

        if (days == 1)
            text.text = string.Format(additionalText + " {0} day", days);
        else if (days > 1)
            text.text = string.Format(additionalText + " {0} days", days);
        else
            text.text = string.Format(additionalText + " {0}:{1:00}:{2:00}", hours, minutes, seconds);
    }
    private void UpdateHmsFormat(float tempEndTime)
    {
        // Hours are not wrapped at 24, so 93600 seconds shows as 26:00:00.
        int hours = Mathf.FloorToInt(tempEndTime / 3600);
        tempEndTime -= hours * 3600;
        int minutes = Mathf.FloorToInt(tempEndTime / 60);
        tempEndTime -= minutes * 60;
        int seconds = Mathf.FloorToInt(tempEndTime);

        text.text = string.Format(additionalText + " {0}:{1:00}:{2:00}", hours, minutes, seconds);
    }
    private void UpdateMsFormat(float tempEndTime)
    {
        int minutes = Mathf.FloorToInt(tempEndTime / 60);
        tempEndTime -= minutes * 60;
        int seconds = Mathf.FloorToInt(tempEndTime);
        text.text = string.Format(additionalText + " {0}:{1:00}", minutes, seconds);
    }
    private void UpdateOnlySeconds(float tempEndTime)
    {
        int seconds = Mathf.FloorToInt(tempEndTime);
        text.text = additionalText + " " + seconds;
    }
}
