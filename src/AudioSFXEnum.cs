/// <summary>
/// Ids of sound effects in the data model's sound assets (ClientDataModel.soundAssetsDM), for
/// AudioFactory.PlaySfx(string); each constant is the id itself.
/// </summary>
public static class AudioSFXEnum
{
	public const string SND2005 = "SND2005";
	public const string SND5114 = "SND5114";
	public const string SND5204 = "SND5204";
	public const string SND5207 = "SND5207";
}
