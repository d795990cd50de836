// Stands in for the ELAN local-notifications plug-in (ELANNotification): a local notification to
// schedule; send() hands it to ELANManager.
public class ELANNotification
{
    public int ID;
    public string title;
    public string message;
    /// <summary>Delay before it shows, in the unit of delayTypeTime.</summary>
    public long delay;
    public EnumTimeType delayTypeTime;
    public bool useSound;
    public bool useVibration;
    /// <summary>The activity opened when the notification is tapped.</summary>
    public string fullClassName;

    public void send()
    {
        ELANManager.Schedule(this);
    }
}
