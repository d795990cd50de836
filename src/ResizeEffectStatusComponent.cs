/*
 * Resizes a character while a resize status is active. The first status of its id loads an
 * animator controller asset, attaches it to the character and scales the range detector and main
 * collider by targetScale; later statuses of the same id reuse that animator. When the effect
 * ends, the scale is divided back out and the end animation is triggered. The animator is
 * destroyed once its end state is reached and no status of the same effect type remains.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ResizeEffectStatusComponent : BaseEffectStatusComponent
{
    const string startAnimTrigger = "start";
    const string finishAnimTrigger = "end";
    const string endStateName = "EndState";

    float targetScale;
    TextParamDM animCanvas;
    Animator animObject;
    /// <summary>
    /// True only on the status whose load callback applied the scale, so only that status divides
    /// it back out.
    /// </summary>
    bool scaleApplied;
    /// <summary>
    /// Guards the asynchronous load, so a callback arriving after the effect ended applies nothing.
    /// </summary>
    bool effectEnded;

    public static NumericParamDM GetBaseAmountFactor(SkillEffectDM datamodel)
    {
        return datamodel.GetParam("targetScale", 0.5f, true);
    }

    public override void Init()
    {
        // Defaults to 0.5 times effectiveness; for example, 0.5 at effectiveness 1 halves the
        // detector and collider.
        targetScale = GetBaseAmountFactor(status.datamodel).paramVal * effectiveness;
        animCanvas = status.datamodel.GetParam("animCanvas", "resize01AnimCanvas", true);
    }

    public override void Execute()
    {
        var allStatus = GetStatusesOfSameType(status.datamodel.id);
        if (allStatus.Count == 0)
        {
            LoadAnimCanvas();
        }
        else
        {
            // already has a status resize, let reuse the anim self
            animObject = allStatus.Where(w => w is ResizeEffectStatusComponent && (w as ResizeEffectStatusComponent).animObject != null)
                .Select(s => (s as ResizeEffectStatusComponent).animObject)
                .FirstOrDefault();
        }
        base.Execute();
    }


    void LoadAnimCanvas()
    {
        // A missing id or asset entry logs an error and leaves the character unscaled and
        // unanimated.
        if (string.IsNullOrEmpty(animCanvas.textParamVal))
        {
            Log.Error("Unable to start anim anim canvas because animCanvas reference is null");
            return;
        }

        var animCanvasPath = ClientDataModel.current.skillAssetsDM.TryGetValue(animCanvas.textParamVal);
        if (animCanvasPath == null || string.IsNullOrEmpty(animCanvasPath.assetName))
        {
            Log.Error("Unable to load anim canvas because asset with id [{0}] doesn't exists in skillAssetsDM", animCanvas.textParamVal);
            return;
        }

        var loadParam = new AssetFactory.AssetFactoryParams()
        {
            assetName = animCanvasPath.assetName,
            bundleId = animCanvasPath.bundleId,
            usePrefabTransform = true
        };

        // The callback may arrive later, so the entity and effectEnded are rechecked inside it.
        AssetFactory.instance.LoadAsset(loadParam, prefabProxy =>
        {
            var effectRuntimeAnimationController = prefabProxy.Prefab.GetComponent<Animator>().runtimeAnimatorController;
            if (this.characterEntity != null && !effectEnded)
            {
                animObject = characterEntity.assetsContainer.gameObject.GetComponent<Animator>();
                // An existing Animator keeps its own controller; the loaded one is assigned only
                // to a newly added Animator.
                if (animObject == null)
                {
                    animObject = characterEntity.assetsContainer.gameObject.AddComponent<Animator>();
                    animObject.runtimeAnimatorController = effectRuntimeAnimationController;
                }
                animObject.SetTrigger(startAnimTrigger);
                // Multiplies the current scale, so 1 at target 0.5 becomes 0.5, and the end
                // divides it back to 1.
                characterEntity.rangeDetector.transform.localScale = characterEntity.rangeDetector.transform.localScale * targetScale;
                characterEntity.mainCollider.gameObject.transform.localScale = characterEntity.mainCollider.gameObject.transform.localScale * targetScale;
                scaleApplied = true;
            }
            // The proxy is destroyed whether or not the scale was applied.
            GameObject.Destroy(prefabProxy);
        });
    }

    protected override void OnNoStatusEffect()
    {
        effectEnded = true;
        if (animObject != null && animObject.runtimeAnimatorController != null && this.characterEntity != null)
        {
            animObject.SetTrigger(finishAnimTrigger);
            // Runs on AssetFactory's instance, so the wait does not depend on this component's
            // lifetime.
            AssetFactory.instance.StartCoroutine(WaitForAnimToFinish(animObject, endStateName, this.characterEntity, status.datamodel.skillEffectType));
        }

        if (this.characterEntity != null && scaleApplied)
        {
            scaleApplied = false;
            characterEntity.rangeDetector.transform.localScale = characterEntity.rangeDetector.transform.localScale / targetScale;
            characterEntity.mainCollider.gameObject.transform.localScale = characterEntity.mainCollider.gameObject.transform.localScale / targetScale;
        }

        base.OnNoStatusEffect();
    }

    IEnumerator WaitForAnimToFinish(Animator animator, string finishAnimatorState, CharacterEntity target, SkillEffectType effectType)
    {
        // Waits one frame for the end trigger to take effect before polling the state.
        yield return null;
        while (animator != null && !animator.GetCurrentAnimatorStateInfo(0).IsName(finishAnimatorState))
        {
            yield return null;
        }
        // avoid one frame that says the anim ended
        yield return null;
        // verify if does not exists any status left to avoid reuse of the same this component in another status
        var statusesOfSameType = target.statusList.Where(w => w.datamodel.skillEffectType == effectType).ToList();
        if (statusesOfSameType == null || statusesOfSameType.Count == 0)
        {
            GameObject.Destroy(animator);
        }
    }
}
