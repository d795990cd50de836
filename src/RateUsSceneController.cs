/*
 * Drives the rate-us popup. Each button stores a preference flag in KeyValueStorage, closes the
 * popup and plays a sound. Rating also opens the rate-us URL from the general config.
 */
using UnityEngine;

public class RateUsSceneController : PopupController
{
    protected RateUsPopUpDataModel rateUsModel;

	private void Awake()
	{
		Init();
		rateUsModel = popUpModel as RateUsPopUpDataModel;
		Singleton<AudioFactory>.instance.PlaySfx("SND2501");
	}

    public void RateButtonLogic()
    {
		// Rating sets the same denied flag as cancelling.
		KeyValueStorage.Instance(KeyValueStorage.Storage.PREFERENCES).SetValue<bool>("RateUsDenied", true);

        string url = "www.google.com";

        url = ClientDataModel.current.generalConfigDM.rateUsAndroidUrl;

        Application.OpenURL(url);

        Close();

		Singleton<AudioFactory>.instance.PlaySfx("SND2506");
    }

    public void CancelButtonLogic()
    {
		KeyValueStorage.Instance(KeyValueStorage.Storage.PREFERENCES).SetValue<bool>("RateUsDenied", true);

        Close();

		Singleton<AudioFactory>.instance.PlaySfx("SND2507");
    }

    public void LaterButtonLogic()
    {
		int level = Singleton<UserProfileManager>.instance.userProfile.basicUserData.level;

		// The key includes the current level, so level 12 writes RateUsDelayedForLevel12 and the
		// postponement is recorded per level.
		KeyValueStorage.Instance(KeyValueStorage.Storage.PREFERENCES).SetValue<bool>("RateUsDelayedForLevel" + level, true);

        Close();

		Singleton<AudioFactory>.instance.PlaySfx("SND2507");
    }

    /// <summary>
    /// Overload without arguments that closes with fromBackButton set to false.
    /// </summary>
    public void Close()
    {
        Close(false);
    }

	public override void Close (bool fromBackButton = false)
	{
		base.Close (fromBackButton);
	}
}
