/*
 * Drives a single tower card in a list. Populate fills it for an owned tower and
 * PopulateNotOwnedTower for one the player does not own. Both use PopulateCommonUI for the name,
 * the skill text and the equip callback. They then load the tower's animated asset through
 * GetTowerAsset and set the card to its unlocked or locked layout. Select and Unselect toggle the
 * highlight and equip buttons and record isSelected. Populate reads isSelected, so a selection
 * made earlier survives a repopulate. Clicks go back to the owner through equipCb and
 * infoCallback, or open a how-to-get popup for towers the player does not own.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;

public class TowerCardSlotController : MonoBehaviour
{

    public Text vesselName;
    public Text vesselDesc;

    public Image towerStatuscSelected;
    public Image towerStatusLocked;

    public Text upgradeText;
    public Text levelText;

    public GameObject equipButton;
    public GameObject equippedButton;
    public GameObject TowerIconLock;

    public GameObject selectedCardHL;

    public GameObject loadingIcon;

    public GameObject towerStatusFrame;

	/// <summary>
	/// Runtime-only reference to the spawned tower prefab. It is replaced or destroyed on each
	/// asset load.
	/// </summary>
	[NonSerialized]
	public GameObject towerAsset;
    public GameObject towerImageObject;

    public NotificationIconController notificationIconController;
    
    private string _towerId;

    /// <summary>
    /// Invoked with this card when the equip button is pressed. It is set by both populate paths.
    /// </summary>
    public Action<TowerCardSlotController> equipCb;
    public Action<TowerCardSlotController> infoCallback;
    private TowerDefinition towerDefinition;
    private bool isSelected = false;
    /// <summary>
    /// Counter used as a load token. Each GetTowerAsset call takes a new value, and only the latest
    /// call may keep its result.
    /// </summary>
    private int assetLoadId = 0;

    public string towerId
    {
        get { return _towerId; }
        set { _towerId = value; }
    }


    public void Populate(TowerDefinition tDef, Action<TowerCardSlotController> equipCb, Action<TowerCardSlotController> infoCb)
    {
        this.towerDefinition = tDef;

        infoCallback = infoCb;

        PopulateCommonUI(tDef.towerDM, equipCb);

        levelText.text = string.Format(Singleton <AppLocalization>.instance.Get("TowerCard_Level"), tDef.level);
        // Shows the upgrade rank as 1-based, out of the number of upgrade data ids. Example:
        // upgradeLevel 0 with 5 ids passes 1 and 5 to the localized format.
        upgradeText.text = string.Format(Singleton<AppLocalization>.instance.Get("TowerCard_Upgrade"), tDef.upgradeLevel+1, tDef.towerDM.upgradeSet.towerUpgradeDataIds.Length);
        // The asset load is started only while the card is active in the hierarchy, because a
        // coroutine cannot run on an inactive object.
        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(GetTowerAsset(tDef.towerDM));
        }

 
        // Clears the locked state, which a reused card may still show from an earlier unowned tower.
        TowerIconLock.SetActive(false);
        levelText.gameObject.SetActive(true);
        upgradeText.gameObject.SetActive(true);
        towerStatusFrame.SetActive(true);
        towerStatusLocked.enabled = false;
        // The equip buttons follow the current isSelected value, so a card that is still selected
        // keeps showing the equipped button.
        equipButton.SetActive(!isSelected);
        equippedButton.SetActive(isSelected);

        // Refreshes the card's notification badge for this tower's id.
        notificationIconController.UpdateDisplay(tDef.id);
    }

    public void PopulateNotOwnedTower(TowerDM tDM, Action<TowerCardSlotController> equipCb)
    {
        // Builds a minimal definition holding only towerDM and towerId, so the info and analytics
        // paths have a definition to pass along.
        this.towerDefinition = new TowerDefinition(){towerDM = tDM, towerId = tDM.towerId};
        
        PopulateCommonUI(tDM, equipCb);
        
        // Passes isLocked true, so the loaded asset is drawn in greyscale and not animated.
        StartCoroutine(GetTowerAsset(tDM, true));
        
        TowerCardLocked();
    }

    private void PopulateCommonUI (TowerDM towerDM, Action<TowerCardSlotController> equipCb) {
        this.equipCb = equipCb;
        towerId = towerDM.towerId;

        vesselName.text = Singleton<AppLocalization>.instance.Get(towerDM.towerName);
        // The description shows the name of the tower's skill, looked up in skillsDM by the
        // tower's skillId.
        vesselDesc.text =  Singleton<AppLocalization>.instance.Get(ClientDataModel.current.skillsDM[towerDM.skillId].skillName);
    }

    public void OnInfoClicked()
    {
        // Ownership is read from heroTowersDM at click time, not from the populate path that was
        // used.
        TowerDM targetTowerDM = ClientDataModel.current.heroTowersDM.TryGetValue(this.towerId);

        /* If the tower is owned */
        if (targetTowerDM.owned) {
            Singleton<AudioFactory>.instance.PlaySfx("SND3110");
            SendOnTowerInfoAnalytics ( towerDefinition );
            infoCallback.Invoke(this);
        }
        /* else: this tower is not owned */
        else
        {
            Singleton<AudioFactory>.instance.PlaySfx("SND3107");
            HowToGetPopupController.AnalyticContainer analyticContainer = new HowToGetPopupController.AnalyticContainer() {
                treasureType = HowToGetPopupController.AnalyticTreasureType.TOWER,
                towerDefinition = this.towerDefinition
            };
            // For a tower the player does not own, the popup is given a progress string of "0/1".
            HowToGetModel hModel = PopupModelBuilder.HowToGetModel(this.towerId, LootType.TOWER, "0/" + 1, analyticContainer);
            PopupManager.ShowPopup(hModel);
        }
    }

    public void OnEquipClicked()
    {
        Singleton<AudioFactory>.instance.PlaySfx("SND3107");
        if(equipCb!=null){
            equipCb.Invoke(this);
        }
    }

    private void TowerCardLocked()
    {
        TowerIconLock.SetActive(true);
        levelText.gameObject.SetActive(false);
        upgradeText.gameObject.SetActive(false);
        towerStatusFrame.SetActive(false);
        towerStatusLocked.enabled = true;
        equipButton.SetActive(false);
        equippedButton.SetActive(false);
    }

    public void Select()
    {
        Singleton<AudioFactory>.instance.PlaySfx("SND3103");
        SelectCard(true);
    }

    public void Unselect()
    {
        SelectCard(false);
    }

    private void SelectCard(bool select)
    {
        selectedCardHL.SetActive(select);
        towerStatuscSelected.gameObject.SetActive(select);
        equipButton.SetActive(!select);
        equippedButton.SetActive(select);
        this.isSelected = select;
    }

	public void HideTowerAsset(){
		if (towerAsset != null)
		{
			towerAsset.SetActive(false);
		}
	}

	IEnumerator GetTowerAsset (TowerDM towerDM,bool isLocked = false)
	{
		// Takes a new token before yielding. If another load starts while this one waits, the
		// tokens no longer match after the yield.
		int loadId = ++assetLoadId;
		loadingIcon.SetActive(true);

		if (towerAsset != null)
		{
			// Any previous asset is destroyed before loading, so the card never holds two tower
			// prefabs.
			Destroy (towerAsset);
		}

		// Each call adds a new PrefabProxy component to towerImageObject to do the load.
		PrefabProxy pProxyComponent = towerImageObject.AddComponent<PrefabProxy> ();
		yield return StartCoroutine (pProxyComponent.ChangeAssetCoroutine (towerDM.assetPath,towerDM.bundleId, -1, true));
		// A newer load has started, so this result is stale. Its prefab is destroyed and
		// loadingIcon is left for the newer load to hide.
		if (loadId != assetLoadId)
		{
			if (pProxyComponent.Prefab != null)
			{
				Destroy (pProxyComponent.Prefab);
			}
			yield break;
		}
		

		towerAsset = pProxyComponent.Prefab;
		// Parents the prefab to the image object, puts it on the UI layer and resets its scale and
		// position so it sits in the card's frame.
		towerAsset.transform.parent = towerImageObject.transform;
		towerAsset.layer = LayerMask.NameToLayer("UI");;
		towerAsset.transform.localScale = Vector3.one;
		towerAsset.transform.localPosition = Vector3.zero;
        loadingIcon.SetActive(false);
        if ( isLocked ) {
            towerAsset.GetComponent<SkeletonRenderer>().FlagAsGreyscale(true);
        }
        else {
            SkeletonAnimation anim = towerAsset.GetComponent<SkeletonAnimation>();
            anim.loop = true;
			anim.AnimationName = EntityAnimation.idle_01.ToString();
		}

        yield return null;
	}

    void SendOnTowerInfoAnalytics ( TowerDefinition t ) {
        ReportingUtils.TowerLevelUpShowing p = new ReportingUtils.TowerLevelUpShowing () {
            towerId = t.towerId,
            skillId = t.towerDM.skillId,
            towerLevel = t.level,
            towerUpgrade = t.upgradeLevel + 1,
            isHighlighted = this.isSelected
        };
        Reporting.ShowingTowerCard(p);
     }
}
