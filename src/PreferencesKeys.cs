/// <summary>
/// Holds constant key strings for the audio toggles and for the rate-us prompt state.
/// </summary>
public static class AudioPreferencesKeys
{
    public const string MUSIC_ON_KEY = "MusicOn";
    public const string SFX_ON_KEY = "SfxOn";
}

public static class RateUsPreferencesKeys
{
    public const string RATE_US_DENIED_KEY = "RateUsDenied";
    public const string RATE_US_DELAYED_KEY = "RateUsDelayedForLevel";
}
