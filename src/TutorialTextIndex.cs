/// <summary>
/// Ids of tutorial texts (TutorialManager.ShowTutorialHighlight and
/// ShowTutorialMessageAndHighlight take them); each constant is the id itself.
/// </summary>
public static class TutorialTextIndex
{
	public const string TE00007 = "TE00007";
	public const string TE00008 = "TE00008";
	public const string TE00010 = "TE00010";
	public const string TE00021 = "TE00021";
	public const string TE00036 = "TE00036";
	public const string TE00037 = "TE00037";
}
