/*
 * Fires a channelled laser. Loading builds the beam inside assetsContainer from one begin piece
 * and a row of core pieces. Triggering keeps the detection zone open for a series of damage ticks
 * and shows assetsContainer only during that tick loop. Duration, tick count and sound ids are
 * behaviour params with defaults. The zone is collapsed and parked after the ticks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LaserBehaviourSkillComponent : WeaponBehaviourSkillComponent 
{
    NumericParamDM duration;
    NumericParamDM totalTicks;
    TextParamDM laserChargeSfx;
    TextParamDM laserShotSfx;
    TextParamDM laserHitSfx;

    /// <summary>
    /// Defaults given to LoadBehaviourPrefab for the vfxBegin and vfxCore keys.
    /// </summary>
    AssetDM laserBeginDefaultAssetDM = new AssetDM {
        id = "dumyId01",
        assetName = "Entities/Vfxs/vfx_121/vfx_121_layer03.prefab",
        bundleId = -1
    };

    AssetDM laserCoreDefaultAssetDM = new AssetDM {
        id = "dummyId02",
        assetName = "Entities/Vfxs/vfx_121/vfx_121_layer02.prefab",
        bundleId = -1
    };

    public override void Init() 
    {
        base.Init();
        duration = skill.datamodel.behaviourDM.GetParam("duration", 1f, true);
        totalTicks = skill.datamodel.behaviourDM.GetParam("totalTicks", 10f, true);
        laserChargeSfx = skill.datamodel.behaviourDM.GetParam("laserChargeSfxId", "SND1307", true);
        laserShotSfx = skill.datamodel.behaviourDM.GetParam("laserShotSfxId", "SND1308", true);
        laserHitSfx = skill.datamodel.behaviourDM.GetParam("laserHitSfxId", "SND1217", true);
        MoveDetectorToInitialPosition();
    }

	public override IEnumerator LoadAssets()
	{
        currentState = State.LOADING;
        yield return StartCoroutine(base.LoadAssets());

        AsyncResult<PrefabProxy> laserBeginAS = LoadBehaviourPrefab("vfxBegin", laserBeginDefaultAssetDM);
        // Each load is awaited on the AssetFactory's coroutine host before the next one starts.
        yield return Singleton<AssetFactory>.instance.StartCoroutine(laserBeginAS.WaitForCompletition());

        AsyncResult<PrefabProxy> laserCoreAS = LoadBehaviourPrefab("vfxCore", laserCoreDefaultAssetDM);
        yield return Singleton<AssetFactory>.instance.StartCoroutine(laserCoreAS.WaitForCompletition());

		// The loaded objects serve as templates: copies are made here, and the loaded objects are
		// destroyed once copying is done.
		GameObject laserBeginObject = Instantiate(laserBeginAS.value.Prefab, Vector3.zero, Quaternion.identity) as GameObject;
		laserBeginObject.transform.parent = assetsContainer.transform;
		laserBeginObject.transform.localScale = new Vector3(5, 7, 0);
		laserBeginObject.transform.localPosition = new Vector3(-3.5f, -3.7f, -1);

		// Core count follows the level's chunk images: 10 images give (int)14 + 1 = 15 pieces.
		int laserCHunks = (int)(LevelManager.instance.transformReferences.sortedChunksImages.Length * 1.4f) + 1;
		for (int i = 0; i < laserCHunks; i++)
		{
			GameObject laserCoreObject = Instantiate(laserCoreAS.value.Prefab, Vector3.zero, Quaternion.identity) as GameObject;
			laserCoreObject.transform.parent = assetsContainer.transform;
			laserCoreObject.transform.localScale = new Vector3(5, 7, 0);
			// Pieces sit 5 units apart going left from x -8 (i=0 at -8, i=1 at -13), beside the
			// begin piece at -3.5, in assetsContainer's local space.
			laserCoreObject.transform.localPosition = new Vector3((i * -5) - 3 - 5, -3.7f, -1);
		}
        
        Destroy(laserBeginAS.value.gameObject);
        Destroy(laserCoreAS.value.gameObject);

		yield return null;
		currentState = State.IDLE;
	}

    public override IEnumerator TriggerBehaviour() 
    {
        if(currentState != State.IDLE)
        {
            yield break;
        }

        currentState = State.ACTIVE;
        TriggerGlobalVfx(startVfx);
        RunInitEffectList();
        CastSelfPrefabs();

        // Charge sound before the animation, shot sound once it finishes.
        Singleton<AudioFactory>.instance.PlaySfx(laserChargeSfx.textParamVal);
        yield return StartCoroutine(TriggerSkillAnim());
        Singleton<AudioFactory>.instance.PlaySfx(laserShotSfx.textParamVal);
        
        detector.ConfigureSize(range, height);
        MoveDetectorToTargetPosition(range * 0.5f * detector.transform.lossyScale.x);

        //This wait makes the OnEntityEnter trigger after the detector's position change
        yield return new UnityEngine.WaitForFixedUpdate();

        // Without assetsContainer no ticks run and no damage is dealt.
        if (assetsContainer != null)
        {
            assetsContainer.SetActive(true);
            // Example: duration 1 and totalTicks 10 give a delay of 0.1 s.
            float ticksDelay = duration.paramVal / totalTicks.paramVal;
            // Compared against a float, so totalTicks 2.5 gives 3 ticks and 0 skips the loop.
            for (int i = 0; i < totalTicks.paramVal; i++)
            {
                TriggerGlobalVfx(hitVfx);
                Singleton<AudioFactory>.instance.PlaySfx(laserHitSfx.textParamVal);
                // Each tick waits before hitting, so damage starts one delay after the beam
                // appears. The zone is re-read every tick, so entities that enter or leave
                // mid-beam are counted accordingly.
                yield return new WaitForSeconds(ticksDelay);

                var damagedEntities = EntitiesInRange();
                foreach(var target in damagedEntities)
                {
                    Vector3 targetPosition = target.transform.position;
                    RunEffectsOnTarget(target, 1f);
                    RunEffectsOnNearbyEntities(target, targetPosition);
                }
            }
            assetsContainer.SetActive(false);
        }

        TriggerGlobalVfx(endVfx);
        detector.ConfigureSize(0.1f, 0.1f);
        MoveDetectorToInitialPosition();

        while (skill.interacterEntity != null && skill.interacterEntity.isDoingSkillAnimation)
        {
            yield return null;
        }

        RestoreCasterNormalState();
        yield return new UnityEngine.WaitForFixedUpdate();
        currentState = State.IDLE;
    }
}
