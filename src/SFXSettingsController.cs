/*
 * Sound-effects toggle. Start shows the saved preference, and each tap flips the state, plays a
 * click sound and passes the new value to the audio manager.
 */
using UnityEngine;

public class SFXSettingsController : ToggleController
{
    #region MonoBehavior

    private void Start()
    {
        isToggleOn = Singleton<AudioManager>.instance.IsSFXPreferenceOn();
    }

    #endregion

    public override void OnToggleTap ()
    {
        base.OnToggleTap();
        Singleton<AudioFactory>.instance.PlaySfx("SND2602");
        Singleton<AudioManager>.instance.SetSFXAllowed(isToggleOn);
	}
}
