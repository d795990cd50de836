/*
 * Fires a row of blasts that step forward from the cannon tip toward the opposing side: right for
 * HERO, left otherwise. LoadAssets preloads a small ring of reusable normal blast objects plus one
 * final blast under assetsContainer, then sets IDLE. TriggerBehaviour moves the detector one
 * blastSize step per iteration and shows the next pooled blast, or the final one on the last step.
 * It applies effects and splash to what the detector finds, then waits blastDelay between steps.
 * Afterwards it resets the detector, hides the blasts and restores the caster.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class BlastBehaviourSkillComponent : WeaponBehaviourSkillComponent
{
    private const float skillScale = 20f;
    /// <summary>
    /// Scales the values of minigameHeightOffset when they are turned into a local y shift in
    /// SetCurrentHeightOffset.
    /// </summary>
    private const float skillPositionScale = 0.045f;
    private int blastQuantity;
    private float blastSize;
    private float blastAnimDuration;
    private float blastDelay;
    private string blastChargeSfx;
    private string blastHitSfx;
    private string blastFinalHitSfx;

    private AssetDM normalBlastDefaultAssetDM = new AssetDM
    {
        id = "dummyId01",
        assetName = "Skills/VFX/vfx_062/vfx_062.prefab",
        bundleId = -1
    };
    private AssetDM finalBlastDefaultAssetDM = new AssetDM
    {
        id = "dummyId02",
        assetName = "Skills/VFX/vfx_063/vfx_063.prefab",
        bundleId = -1
    };

    private Rigidbody2D rigidBody2D;
    private List<GameObject> normalBlasts;
    private GameObject finalBlast;
    private int blastAssetPoolQuantity;
    private int _currentBlastAssetCounter;

    /// <summary>
    /// Wraps to 0 once it reaches the pool size; with a pool of 3 it cycles 0, 1, 2, 0.
    /// </summary>
    private int currentBlastAssetCounter
    {
        get { return _currentBlastAssetCounter; }
        set
        {
            if (value >= blastAssetPoolQuantity)
            {
                _currentBlastAssetCounter = 0;
            }
            else
            {
                _currentBlastAssetCounter = value;
            }
        }
    }

    public override void Init()
    {
        base.Init();
        // Defaults are a blast size of 30, 10 blasts (rounded up), an animation of 0.6 s and a
        // delay of 0.25 s.
        blastSize = skill.datamodel.behaviourDM.GetParam("blastSize", 30f, true).paramVal;
        blastQuantity = skill.datamodel.behaviourDM.GetParam("blastQuantity", 10f, true).paramVal.CeilToInt();
        blastAnimDuration = skill.datamodel.behaviourDM.GetParam("blastAnimDuration", 0.6f, true).paramVal;
        blastDelay = skill.datamodel.behaviourDM.GetParam("blastDelay", 0.25f, true).paramVal;
        blastChargeSfx = skill.datamodel.behaviourDM.GetParam("blastChargeSfxId", "SND1306", true).textParamVal;
        blastHitSfx = skill.datamodel.behaviourDM.GetParam("blastHitSfxId", "SND1305", true).textParamVal;
        blastFinalHitSfx = skill.datamodel.behaviourDM.GetParam("blastFinalHitSfxId", "SND1306", true).textParamVal;
        
        MoveDetectorToInitialPosition();
    }

    public override IEnumerator LoadAssets()
    {
        // If the delay check below exits, the state stays LOADING and TriggerBehaviour never runs
        // for this skill. The check also keeps the division at the pool-size step away from zero.
        currentState = State.LOADING;

        if (blastDelay <= 0)
        {
            Log.Error("blast delay can't be 0 or less. BlastBehaviour. skillId: {0}. BehaviourId: {1}", skill.datamodel.skillId, skill.datamodel.behaviourDM.id);
            yield break;
        }

        yield return StartCoroutine(base.LoadAssets());
        
        var normalBlastAS = LoadBehaviourPrefab("vfxSmallBlast", normalBlastDefaultAssetDM);
        yield return Singleton<AssetFactory>.instance.StartCoroutine(normalBlastAS.WaitForCompletition());

        var finalBlastAS = LoadBehaviourPrefab("vfxFinalBlast", finalBlastDefaultAssetDM);
        yield return Singleton<AssetFactory>.instance.StartCoroutine(finalBlastAS.WaitForCompletition());

        // The pool needs ceil(anim / delay) objects, capped at blastQuantity - 1 because the last
        // blast uses finalBlast. With the defaults, 0.6 / 0.25 = 2.4 rounds up to 3, and the cap
        // is 9, so the pool is 3 and each object is reused every 0.75 s.
        var maxBlastAssetPoolSize = (blastAnimDuration / blastDelay).CeilToInt();
        blastAssetPoolQuantity = maxBlastAssetPoolSize > blastQuantity - 1 ? blastQuantity - 1 : maxBlastAssetPoolSize;

        currentBlastAssetCounter = 0;
        normalBlasts = new List<GameObject>();

        // Each pool entry is an empty parent wrapping a prefab instance, kept inactive until its
        // step.
        for (int i = 0; i < blastAssetPoolQuantity; i++)
        {
            var normalBlast = new GameObject("NormalBlast" + i);
            normalBlast.transform.SetParent(assetsContainer.transform, false);

            var normalBlastChild = Instantiate(normalBlastAS.value.Prefab);
            normalBlastChild.transform.SetParent(normalBlast.transform, false);

            normalBlast.SetActive(false);
            normalBlasts.Add(normalBlast);
        }

        finalBlast = new GameObject("FinalBlast");
        finalBlast.transform.SetParent(assetsContainer.transform, false);
        
        var finalBlastChild = Instantiate(finalBlastAS.value.Prefab);
        finalBlastChild.transform.SetParent(finalBlast.transform, false);
        
        finalBlast.SetActive(false);

        assetsContainer.SetLayerOnAllRecursive(assetsContainer.layer);

        // The loaded source objects are destroyed once their prefabs have been instantiated into
        // the pool.
        Destroy(normalBlastAS.value.gameObject);
        Destroy(finalBlastAS.value.gameObject);

        yield return null;
        currentState = State.IDLE;
    }

    public override IEnumerator TriggerBehaviour()
    {
        if (currentState != State.IDLE) yield break;

        currentState = State.ACTIVE;
        TriggerGlobalVfx(startVfx);

        RunInitEffectList();
        CastSelfPrefabs();

        Singleton<AudioFactory>.instance.PlaySfx(blastChargeSfx);

        yield return StartCoroutine(TriggerSkillAnim());

        // The detector is sized blastSize by height and starts at the cannon tip's x and z at the
        // caster's height.
        MoveDetectorToCasterPosition();
        detector.ConfigureSize(blastSize, height);
        Vector3 startPos = new Vector3(cannonTipRef.position.x, transform.position.y, cannonTipRef.position.z);
        detector.transform.position = startPos;
        Vector3 direction = skill.casterTeam == Team.HERO ? Vector3.right : Vector3.left;
        assetsContainer.SetActive(true);

        for (int i = 0; i < blastQuantity; i++)
        {
            // The step happens before the first blast, so the first blast lands one blastSize
            // ahead of the tip.
            detector.transform.localPosition += direction * blastSize;
            // Even and odd steps alternate between depths of -10 and -15, scaled below by each
            // object's lossyScale.z, so neighbouring blasts sit at different depths.
            float zOffset = i % 2 == 0 ? -10 : -15;
            
            // Waits for the next fixed update after moving the detector, before EntitiesInRange is
            // queried.
            yield return new WaitForFixedUpdate();
            TriggerGlobalVfx(hitVfx);
            Vector3 newPosition = new Vector3(detector.transform.position.x, transform.position.y, cannonTipRef.position.z);

            if (i == blastQuantity - 1)
            {
                newPosition.z = zOffset * finalBlast.transform.lossyScale.z;
                finalBlast.transform.position = newPosition;
                SetCurrentHeightOffset(finalBlast.transform);
                finalBlast.SetActive(true);
                Singleton<AudioFactory>.instance.PlaySfx(blastFinalHitSfx);

                CastLocationPrefabs(finalBlast.transform.position);
            }
            else
            {
                // The counter increments before use, so with a pool of 3 the indices run 1, 2, 0,
                // 1. With blastQuantity 1 the pool is 0 and only the final blast ever shows.
                currentBlastAssetCounter++;
                var currentBlastObject = normalBlasts[currentBlastAssetCounter];
                // The object is toggled off and on so it is re-enabled even if it is still active
                // from its previous use.
                currentBlastObject.SetActive(false);
                newPosition.z = zOffset * currentBlastObject.transform.lossyScale.z;    
                currentBlastObject.transform.position = newPosition;
                SetCurrentHeightOffset(currentBlastObject.transform);
                currentBlastObject.SetActive(true);
                Singleton<AudioFactory>.instance.PlaySfx(blastHitSfx);

                CastLocationPrefabs(currentBlastObject.transform.position);
            }

            // Each entity found gets full-strength effects plus splash around the position
            // captured before those effects run.
            List<Entity> damagedEntities = EntitiesInRange();

            foreach (Entity target in damagedEntities)
            {
                Vector3 position = target.transform.position;
                RunEffectsOnTarget(target);
                RunEffectsOnNearbyEntities(target, position);
            }

            yield return StartCoroutine(Singleton<MiniGameRealTime>.instance.Wait(blastDelay));
        }

        // Holds one extra second after the last blast before cleaning up.
        yield return StartCoroutine(Singleton<MiniGameRealTime>.instance.Wait(1));

        detector.ConfigureSize(0.1f,0.1f);
        MoveDetectorToInitialPosition();

        //hide for next skills usage
        foreach (GameObject go in normalBlasts)
        {
            go.SetActive(false);
        }

        finalBlast.SetActive(false);
        TriggerGlobalVfx(endVfx);

        //wait for the skill animation to end
        while (skill.interacterEntity != null && skill.interacterEntity.isDoingSkillAnimation)
            yield return null;

        RestoreCasterNormalState();
        assetsContainer.SetActive(true);
        currentState = State.IDLE;
    }

    /// <summary>
    /// Walks minigameHeightOffset entries in enumeration order. At the first key where x &lt; key +
    /// xOffset (128 for HERO, 0 otherwise), it adds value * 0.045 * 0.5 to the local y; a value of
    /// 40 adds 0.9. If no key matches, the last entry's value is used, and with no entries nothing
    /// is added.
    /// </summary>
    private void SetCurrentHeightOffset(Transform currentObjTranform)
    {
        var xOffset = skill.casterTeam == Team.HERO ? 128 : 0;
        var lastPosX = 0f;
        foreach (var entry in DisposableSingleton<LevelManager>.instance.minigameHeightOffset)
        {
            var key = entry.Key;
            var value = entry.Value;

            var currentPosX = currentObjTranform.position.x;
            if (currentPosX < key + xOffset)
            {
                var finalValue = value * skillPositionScale * 0.5f + currentObjTranform.localPosition.y;
                currentObjTranform.localPosition = new Vector3(currentObjTranform.localPosition.x, finalValue, currentObjTranform.localPosition.z);
                return;
            }

            // Holds the most recent entry's value for the fallback after the loop.
            lastPosX = value;
        }

        var finalOffsetValue = lastPosX * skillPositionScale * 0.5f + currentObjTranform.localPosition.y;
        currentObjTranform.localPosition = new Vector3(
            currentObjTranform.localPosition.x,
            finalOffsetValue,
            currentObjTranform.localPosition.z);
    }
}
