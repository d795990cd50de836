/// <summary>
/// Starts crash reporting (Crittercism) at boot, under the game's app id.
/// </summary>
public static class CrittercismInit
{
	public static void Init()
	{
		Crittercism.Init(AppConfig.appId);
	}
}
