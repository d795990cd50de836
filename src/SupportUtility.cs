using UnityEngine;

/// <summary>
/// Opens the support page: the address in the game data (GeneralConfigDM.supportUrl), or the
/// game's default support address while no data model is loaded or it names none.
/// </summary>
public static class SupportUtility
{
	public const string DefaultSupportUrl = "https://support.game-server.example/";

	public static void GoToSupportUrl()
	{
		string url = null;
		if (ClientDataModel.current != null && ClientDataModel.current.generalConfigDM != null)
		{
			url = ClientDataModel.current.generalConfigDM.supportUrl;
		}
		if (string.IsNullOrEmpty(url))
		{
			url = DefaultSupportUrl;
		}

		Log.Info("SupportUtility: opening {0}", url);
		Application.OpenURL(url);
	}
}
