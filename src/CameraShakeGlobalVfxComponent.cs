/*
 * Requests a camera shake with intensity, duration and per-axis locks taken from the effect
 * parameters. The request is not awaited, so the coroutine ends at once.
 */
using System.Collections;

public class CameraShakeGlobalVfxComponent : BaseGlobalVfxComponent
{
    private NumericParamDM intensity;
    private NumericParamDM duration;
    private TextParamDM fixedX;
    private TextParamDM fixedY;

    public override void Init()
    {
        intensity = datamodel.GetParam("intensity", 7f);
        duration = datamodel.GetParam("duration", 1.0f);
        // The axis flags are text parameters read through boolValue. By default x is fixed and y
        // is not.
        fixedX = datamodel.GetParam("fixedX", "TRUE");
        fixedY = datamodel.GetParam("fixedY", "FALSE");
    }

    protected override IEnumerator ExecuteCoroutine()
    {
        DisposableSingleton<LevelManager>.instance.miniGameSceneController.minigameCameraShaker.RequestObjectShake(intensity.paramVal, duration.paramVal, fixedX.boolValue, fixedY.boolValue);
        yield break;
    }
}
