/// <summary>
/// Lists deck button states; NOTSET is zero and so is the default.
/// </summary>
public enum DeckButtonStates
{
	NOTSET,
	COOLDOWN,
	NOMONEY
}
