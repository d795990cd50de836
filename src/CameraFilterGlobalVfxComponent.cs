/*
 * Shows a full-screen color filter through the scene controller. It reads fade-in, hold and
 * fade-out times and a hex tint from the effect parameters.
 */
using System.Collections;

public class CameraFilterGlobalVfxComponent : BaseGlobalVfxComponent
{
    private float fadeInDelay;
    private float duration;
    private float fadeOutdelay;
    private UnityEngine.Color colorTint;

    public override void Init()
    {
        fadeInDelay = datamodel.GetParam("fadeInDelay", 0.3f).paramVal;
        // The hold defaults to 0.1, a brief flash compared with the background tint's default of
        // 5.
        duration = datamodel.GetParam("duration", 0.1f).paramVal;
        fadeOutdelay = datamodel.GetParam("fadeOutDelay", 0.3f).paramVal;
        colorTint = Extensions.GetColorFromHexValue(datamodel.GetParam("colorTint", "#ffffff").textParamVal);
    }

    protected override IEnumerator ExecuteCoroutine()
    {
        // Execution ends when the filter coroutine ends.
        yield return StartCoroutine(DisposableSingleton<LevelManager>.instance.miniGameSceneController.ShowScreenFilter(colorTint, fadeInDelay, duration, fadeOutdelay));
    }
}
