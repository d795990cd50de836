/*
 * Builds a global visual effect from its data model by adding one component per effect entry to
 * its own game object, then runs those components with per-effect delays. Init must be called
 * before Execute: it moves status to Idle. Execute only starts from Idle and keeps the status at
 * Running until the summed delays have elapsed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GlobalVfx : MonoBehaviour
{
    public enum Status
    {
        NotInitialized, Idle, Running
    }

    public GlobalVfxDM datamodel;
    public Team casterTeam;
    public List<BaseGlobalVfxComponent> effects;
    public Status status;

    public void Init(GlobalVfxDM globalVfxDM)
    {
        datamodel = globalVfxDM;
        // With no effects, the status is left unchanged, so a fresh instance stays NotInitialized
        // and Execute refuses to run.
        if (datamodel.effects == null || datamodel.effects.Count == 0)
        {
            Log.Error("Unable to initialize GlobalVfx with id: {0} because doesn't have effects", globalVfxDM.id);
            return;
        }

        effects = new List<BaseGlobalVfxComponent>();

        foreach (GlobalVfxEffectDM dm in datamodel.effects)
        {
            BaseGlobalVfxComponent globalVfxComponent = AttachGlobalVfxEffectComponent(dm);
            // Unhandled effect types return null and are left out of the list.
            if (globalVfxComponent != null)
            {
                effects.Add(globalVfxComponent);
            }
        }

        status = Status.Idle;
    }

    private BaseGlobalVfxComponent AttachGlobalVfxEffectComponent(GlobalVfxEffectDM effectDM)
    {
        BaseGlobalVfxComponent component = null;

        switch (effectDM.globalVfxType)
        {
            case GlobalVfxType.CAMERA_TINT:
                component = gameObject.AddComponent<CameraFilterGlobalVfxComponent>();
                break;

            case GlobalVfxType.CAMERA_SHAKE:
                component = gameObject.AddComponent<CameraShakeGlobalVfxComponent>();
                break;

            case GlobalVfxType.SCENARIO_ASSET:
                component = gameObject.AddComponent<ScenarioAssetGlobalVfxComponent>();
                break;

            case GlobalVfxType.CAMERA_BG_TINT:
                component = gameObject.AddComponent<CameraBgColorChangeGlobalVfxComponent>();
                break;

            case GlobalVfxType.AUDIO_ASSET:
                component = gameObject.AddComponent<AudioAssetGlobalVfxComponent>();
                break;

            default:
                Log.Error("Unable to attach globalVfxComponent for type {0}. effect type not handled", effectDM.globalVfxType);
                break;
        }

        // Init runs only after globalVfx and datamodel are assigned, because subclasses read their
        // parameters through datamodel.
        if (component != null)
        {
            component.globalVfx = this;
            component.datamodel = effectDM;
            component.Init();
        }

        return component;
    }

    /// <summary>
    /// A non-Idle status is logged and execution does not start.
    /// </summary>
    public void Execute()
    {
        if (status != Status.Idle)
        {
            Log.Info("Unable to start execution of globalVfx {0} because current status is not Idle. Current: {1}", datamodel.id, status);
            return;
        }

        status = Status.Running;

        StartCoroutine(ExecuteCoroutine());
    }

    private IEnumerator ExecuteCoroutine()
    {
        // timeToWait is the sum of the delays, not the largest one. For example, delays of 0.5 and
        // 1 give 1.5 even though both effects have started by 1. The wait ignores how long each
        // effect itself lasts.
        float timeToWait = 0f;
        foreach (BaseGlobalVfxComponent effect in effects)
        {
            if(effect == null)
            {
                continue;
            }

            // Each effect waits in its own coroutine, so every delay counts from this same moment.
            StartCoroutine(DelayedExecution(effect));
            timeToWait += effect.datamodel.delay;
        }


        yield return StartCoroutine(MiniGameRealTime.instance.Wait(timeToWait));
        status = Status.Idle;
    }

    private IEnumerator DelayedExecution(BaseGlobalVfxComponent effect)
    {
        yield return StartCoroutine(MiniGameRealTime.instance.Wait(effect.datamodel.delay));
        effect.Execute();
    }
}
