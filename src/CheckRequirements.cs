/// <summary>
/// Device checks made before the game starts. Google Play services are not on this platform's
/// path, so the device always meets that requirement (connection code Success); the message for
/// a failing code stays for the splash scene's error popup.
/// </summary>
public static class CheckRequirements
{
	/// <summary>Google Play services' connection result codes that the message tells apart.</summary>
	public enum ConnectionCode
	{
		Success = 0,
		ServiceMissing = 1,
		ServiceVersionUpdateRequired = 2,
		ServiceDisabled = 3,
		ServiceInvalid = 9
	}

	/// <summary>The device's Google Play services state; nothing here is missing.</summary>
	public static ConnectionCode connectionCode = ConnectionCode.Success;

	public static bool DeviceMeetGooglePlayServicesRequirement()
	{
		return connectionCode == ConnectionCode.Success;
	}

	/// <summary>
	/// The localized message for the current connection code; the English text when the
	/// localization has no such key (it answers the key itself).
	/// </summary>
	public static string GetDefaultMessageByConnectionCode()
	{
		string key;
		string english;
		switch (connectionCode)
		{
			case ConnectionCode.ServiceMissing:
				key = "google_play_services_missing";
				english = "Google Play services are missing on this device. Please install them to play.";
				break;
			case ConnectionCode.ServiceVersionUpdateRequired:
				key = "google_play_services_update_required";
				english = "Google Play services are out of date. Please update them to play.";
				break;
			case ConnectionCode.ServiceDisabled:
				key = "google_play_services_disabled";
				english = "Google Play services are disabled. Please enable them to play.";
				break;
			case ConnectionCode.ServiceInvalid:
				key = "google_play_services_invalid";
				english = "The installed version of Google Play services is not authentic.";
				break;
			case ConnectionCode.Success:
				return string.Empty;
			default:
				key = "google_play_services_error";
				english = "Google Play services are not available on this device.";
				break;
		}

		string text = Singleton<AppLocalization>.instance.Get(key);
		return string.IsNullOrEmpty(text) || text == key ? english : text;
	}
}
