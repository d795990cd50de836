/*
 * Tints the level background with a color for a fade-in, a hold and a fade-out. The timings and a
 * hex color are read from the effect parameters, with fallback values passed to GetParam.
 */
using System.Collections;

public class CameraBgColorChangeGlobalVfxComponent : BaseGlobalVfxComponent
{
    private float fadeInDelay;
    private float duration;
    private float fadeOutDelay;
    private UnityEngine.Color colorTint;

    public override void Init()
    {
        fadeInDelay = datamodel.GetParam("fadeInDelay", 0.3f).paramVal;
        duration = datamodel.GetParam("duration", 5f).paramVal;
        fadeOutDelay = datamodel.GetParam("fadeOutDelay", 0.3f).paramVal;
        colorTint = Extensions.GetColorFromHexValue(datamodel.GetParam("colorTint", "#ff8000").textParamVal);
    }

    protected override IEnumerator ExecuteCoroutine()
    {
        // Execution lasts exactly as long as the LevelManager's color change coroutine.
        yield return StartCoroutine(DisposableSingleton<LevelManager>.instance.ChangeLevelBgColor(colorTint, fadeInDelay, duration, fadeOutDelay));
    }
}
