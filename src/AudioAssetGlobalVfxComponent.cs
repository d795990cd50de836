/*
 * Plays a sound effect named by the effect's parameters when executed, and stops that sound by its
 * returned index when the component is destroyed.
 */
using System.Collections;
using UnityEngine;


public class AudioAssetGlobalVfxComponent : BaseGlobalVfxComponent
{
    private string soundAssetId;
    private ulong soundIndex;

    public override void Init()
    {
        soundAssetId = datamodel.GetParam("soundAssetId", "SND1401").textParamVal;
    }

    protected override IEnumerator ExecuteCoroutine()
    {
        AsyncResult<ulong> soundIndexResult = AudioFactory.instance.PlaySfx(soundAssetId);
        yield return StartCoroutine(soundIndexResult.WaitForCompletition());
        soundIndex = soundIndexResult.value;
    }


    private void OnDestroy()
    {
        // If the component is destroyed before playback has been started, soundIndex still holds
        // its default of 0.
        AudioManager.instance.StopSfxBySoundIndex(soundIndex);
    }
}
