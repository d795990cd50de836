/// <summary>
/// Gates this world map button by the configured player task unlock level.
/// </summary>
public class PlayerTaskWorldButtonController : WorldMapButtonController
{
	protected override int unlockLevel => ClientDataModel.current.generalConfigDM.playerTaskUnlockLevel;
}
