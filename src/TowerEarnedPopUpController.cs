/*
 * Shows the popup for a newly earned tower. Awake hides the skip button and texts and starts
 * ShowTowerData. That coroutine fills the localized texts, loads the tower asset through a
 * PrefabProxy, places it in the container, reveals the texts and plays an idle loop. A timer then
 * enables skipping, and Close is ignored until that timer has finished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TowerEarnedPopUpController : PopupController {

    public GameObject skipButton, loadingIcon;
    public Text towerName, towerType, towerDesc;
    public GameObject towerContainer;
    
    private TowerEarnedPopupDataModel towerEarnedModel;

    /// <summary>
    /// Seconds after the tower appears before the skip button shows and closing is allowed.
    /// </summary>
    public float messageShownDelay = 2;

    void Awake( ) {
        this.Init();

        towerEarnedModel = popUpModel as TowerEarnedPopupDataModel;

        skipButton.SetActive(false);
        // Reset so that Close is rejected until ReadyForSkip finishes.
        entryAnimationDone = false;

        towerName.gameObject.SetActive(false);
        towerType.gameObject.SetActive(false);
        towerDesc.gameObject.SetActive(false);

        StartCoroutine(ShowTowerData());
    }

    public IEnumerator ShowTowerData()
    {
        Log.Debug("Tower popUp data: id " + towerEarnedModel.towerDm.towerName + ", asset " + towerEarnedModel.towerDm.assetPath);
        towerName.text = Singleton<AppLocalization>.instance.Get(towerEarnedModel.towerDm.towerName);

        //Type
        SkillDM skillDM = ClientDataModel.current.skillsDM.TryGetValue(towerEarnedModel.towerDm.skillId);
        // A skill id missing from the data model shows "UNKNOWN : " followed by that id instead of
        // a localized name.
        towerType.text = skillDM != null ? Singleton<AppLocalization>.instance.Get(skillDM.skillName) : string.Format( "UNKNOWN : {0}", towerEarnedModel.towerDm.skillId);
        //Desc
        towerDesc.text = Singleton<AppLocalization>.instance.Get(towerEarnedModel.towerDm.towerDescription);
        
        PrefabProxy pProxyComponent = towerContainer.AddComponent<PrefabProxy>();
        yield return StartCoroutine(pProxyComponent.ChangeAssetCoroutine(towerEarnedModel.towerDm.assetPath, towerEarnedModel.towerDm.bundleId));

        GameObject towerAsset = pProxyComponent.Prefab;
        towerAsset.layer = LayerMask.NameToLayer("UI");
        towerAsset.transform.SetParent(towerContainer.transform);
        // Scale uses towerSize on x and y only; z stays 1.
        towerAsset.transform.localScale = new Vector3(towerEarnedModel.towerDm.towerSize, towerEarnedModel.towerDm.towerSize, 1);
        towerAsset.transform.localPosition = Vector3.zero;

        loadingIcon.SetActive(false);
        towerName.gameObject.SetActive(true);
        towerType.gameObject.SetActive(true);
        towerDesc.gameObject.SetActive(true);

        SkeletonAnimation anim = towerAsset.GetComponent<SkeletonAnimation>();
        anim.loop = true;
        anim.AnimationName = EntityAnimation.idle_01.ToString();

        MeshRenderer render = towerAsset.GetComponent<MeshRenderer>();
        // Set one above the popup canvas's order so the tower mesh draws over the popup.
        render.sortingOrder = popupCanvas.sortingOrder + 1;

        Singleton<AudioFactory>.instance.PlaySfx(AudioSFXEnum.SND5114);
        StartCoroutine(ReadyForSkip());
    }

    IEnumerator ReadyForSkip()
    {
        float currentTime = 0;
        // Accumulates frame deltaTime, so the wait follows scaled game time; with the default of 2
        // it ends after about two seconds.
        while(currentTime < messageShownDelay) {
            currentTime += Time.deltaTime;
            yield return null;
        }

        skipButton.SetActive(true);
        entryAnimationDone = true;
    }

    public override void Close(bool fromBackButton = false)
    {
        // Also covers back-button closes, since fromBackButton is not consulted.
        if(!entryAnimationDone)
            return;

        StartCoroutine(CloseRoutine());
    }

    IEnumerator CloseRoutine()
    {
        PopupManager.ClosePopup(popUpModel);
        yield break;
    }
}
