/*
 * Loads a scenario asset prefab named by the effect parameters as soon as Init runs, places it
 * according to a position keyword, and on execution shows it for the configured duration. Loading
 * runs asynchronously, so Execute may arrive first. The private status tracks Loading, Ready, Busy
 * and Error, and execution waits for Ready. If the prefab has an asset script, that script
 * receives the caster team and duration through Config.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScenarioAssetGlobalVfxComponent : BaseGlobalVfxComponent
{
    private enum Status
    {
        NotInitialized, Loading, Ready, Busy, Error
    }

    private Status status;
    private NumericParamDM duration;
    private TextParamDM assetDefId;
    private TextParamDM type;

    private PrefabProxy assetObject;

    public override void Init()
    {
        // The default of -1 is passed unchanged to Wait and to the asset script.
        duration = datamodel.GetParam("duration", -1.0f);
        assetDefId = datamodel.GetParam("assetDefId", string.Empty);
        // This field is read from the parameter named position.
        type = datamodel.GetParam("position", string.Empty);

        StartCoroutine(LoadAssetAndConfig());
    }

    private IEnumerator LoadAssetAndConfig()
    {
        status = Status.Loading;
        AssetDM skillAssetDM = ClientDataModel.current.skillAssetsDM.TryGetValue(assetDefId.textParamVal);
        // An unknown asset id sets Error, so every later execution ends at once.
        if (skillAssetDM == null)
        {
            status = Status.Error;
            Log.Error("Unable to load asset for GlobalVfxEffect with id: {0}. Asset with id: {1} doesn't exists in skillAssetsDM", datamodel.id, assetDefId.textParamVal);
            yield break;
        }

        AsyncResult<PrefabProxy> asyncResult = AssetFactory.instance.LoadAsset(new AssetFactory.AssetFactoryParams()
        {
            assetName = skillAssetDM.assetName,
            bundleId = skillAssetDM.bundleId,
            usePrefabTransform = true,
            parent = gameObject.transform,
            timeForSelfDestruct = -1,
            activeState = AssetFactory.AssetFactoryParams.ActiveState.Innactive
        });

        yield return StartCoroutine(asyncResult.WaitForCompletition());

        assetObject = asyncResult.value;
        if (assetObject == null || assetObject.Prefab == null)
        {
            status = Status.Error;
            Log.Error("Unable to load asset for GlobalVfxEffect with id: {0}. Asset with id: {1} could not be loaded", datamodel.id, assetDefId.textParamVal);
            yield break;
        }

        // The load already asked for an inactive state; this makes sure the prefab stays hidden
        // until execution.
        if (assetObject.Prefab.activeSelf)
        {
            Log.Warning("Turning off scenario asset");
            assetObject.Prefab.SetActive(false);
        }

        // Config runs while the prefab is inactive. A script such as AutoObjectMoverAcrossMap
        // therefore has its team and duration set before execution activates it and triggers its
        // OnEnable.
        BaseAssetSfxComponent assetConfig = assetObject.Prefab.GetComponent<BaseAssetSfxComponent>();
        if(assetConfig != null)
        {
            assetConfig.Config(globalVfx.casterTeam, duration.paramVal);
        }

        SetPosition();

        status = Status.Ready;
    }

    private void SetPosition()
    {
        // The keyword is compared in lowercase, so its case does not matter. An empty or unknown
        // keyword places the asset at the world origin.
        switch (type.textParamVal.ToLower())
        {
            case "background":
                SetAsBackGround();
                break;

            case "spawnpoint":
                // Uses the spawn point of the caster's own tower.
                assetObject.gameObject.transform.position = DisposableSingleton<LevelManager>.instance.GetPlayer(globalVfx.casterTeam).tower.SpPointTransform.position;
                break;

            case "enemyspawnpoint":
                assetObject.gameObject.transform.position = DisposableSingleton<LevelManager>.instance.GetEnemyPlayer(globalVfx.casterTeam).tower.SpPointTransform.position;
                break;

            case "middle":
                Vector3 playerPosition = DisposableSingleton<LevelManager>.instance.GetPlayer(globalVfx.casterTeam).tower.SpPointTransform.position;
                Vector3 enemyPosition = DisposableSingleton<LevelManager>.instance.GetEnemyPlayer(globalVfx.casterTeam).tower.SpPointTransform.position;
                // Example: a player at (0,0,0) and an enemy at (10,2,0) place the asset at
                // (5,1,0).
                assetObject.gameObject.transform.position = (playerPosition+enemyPosition) / 2.0f;
                break;

            default:
                assetObject.gameObject.transform.position = Vector3.zero;
                break;
        }
    }

    private void SetAsBackGround()
    {
        Image[] bgTilesArray = DisposableSingleton<LevelManager>.instance.transformReferences.BackgroundElementsTransform.FindChild("BackgroundTiles").GetComponentsInChildren<Image>();

        Transform parentCenterTransform = DisposableSingleton<LevelManager>.instance.transformReferences.BackgroundElementsTransform.parent;
        assetObject.gameObject.transform.SetParent(parentCenterTransform, true);
        // Scale x is multiplied by the number of Image components under BackgroundTiles. For
        // example, 3 tiles and a scale of 1 give 3. The y and z scales are forced to 1.
        assetObject.gameObject.transform.localScale = new Vector3(assetObject.gameObject.transform.localScale.x * bgTilesArray.Length, 1, 1);

        // Set after reparenting, which kept the world position, so the asset ends up at the world
        // origin under the new parent.
        assetObject.gameObject.transform.position = Vector3.zero;

        PinchZoom zoomBehavior = assetObject.Prefab.GetComponent<PinchZoom>();

        if (zoomBehavior != null)
        {
            // Gives the asset's PinchZoom the ScrollRect that contains the level background.
            zoomBehavior.scRect = DisposableSingleton<LevelManager>.instance.transformReferences.BackgroundElementsTransform.GetComponentInParent<ScrollRect>();
        }
    }


    protected override IEnumerator ExecuteCoroutine()
    {
        if (status == Status.Error)
            yield break;

        // Waits while loading, or while another execution keeps the status at Busy until it
        // finishes; a load that fails meanwhile ends the wait.
        while (status != Status.Ready)
        {
            if (status == Status.Error)
                yield break;
            yield return null;
        }

        // Busy makes another execution started meanwhile wait in the loop above until this one
        // resets the status to Ready.
        status = Status.Busy;

        assetObject.Prefab.SetActive(true);
        // Moving it to the end of its parent's children draws it after its earlier siblings in
        // Unity UI.
        assetObject.transform.SetAsLastSibling();

        yield return StartCoroutine(MiniGameRealTime.instance.Wait(duration.paramVal));

        assetObject.Prefab.SetActive(false);

        // Back to Ready, so the same asset can be shown again on a later execution.
        status = Status.Ready;
    }
}
