/*
 * Fills the rank-up section of the tower detail panel. It lists the treasure costs of the next
 * upgrade against what the player owns and checks the tower level that upgrade requires. It then
 * shows either the active or the inactive upgrade button. OnUpgradeButton sends the upgrade
 * through SessionManager. When the result comes back, it reads the updated definition from the
 * user profile, lights every cost item and reports through the callback from Init with fromRankUp
 * set.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class TowerDetailRankUpController : MonoBehaviour {

	public RankUpElements rankUpElements;

	/// <summary>
	/// Set in UpdateUI; OnBlockedButton uses it to decide whether to show the locked group.
	/// </summary>
	private bool blockedByTowerLevel = false;
    
    private TowerDefinition tDef;
    private Action<TowerDefinition, bool, bool> onUpgradeCb;

    public void Init(Action<TowerDefinition,bool, bool> cb) {
        this.onUpgradeCb = cb;
		HideLockedGroup();
	}


	public void UpdateUI (TowerDefinition towerDefinition, bool fromRankUp = false) {

        this.tDef = towerDefinition;
        ClientDataModel clientData = ClientDataModel.current;
        UserProfile userProfile = Singleton<UserProfileManager>.instance.userProfile;

		blockedByTowerLevel = false;
		bool hasEnoughTreasures = true;
        // Declared outside both loops, so the second loop clears only the item slots that the cost
        // loop did not fill.
        int i = 0;
		TowerUpgradeDataDM nextUpgrade = tDef.nextUpgradeDataDM;
        if(nextUpgrade != null) {
            // rankUpItems must hold at least as many entries as the cost array. Example: 2 costs
            // and 4 items configure items 0 and 1 and clear items 2 and 3.
            for(;i<nextUpgrade.towerUpgradeCosts.Length;i++) {
                RankUpReqDetailDM treasureRequirement = nextUpgrade.towerUpgradeCosts[i];
                int ownedAmount = 0;
                Treasure t = userProfile.treasures.TryGetValue(treasureRequirement.treasureId);
                if(t != null) {
                    ownedAmount = t.amount;
                }
                rankUpElements.rankUpItems[i].Configure(treasureRequirement, tDef, ownedAmount, fromRankUp);
                
                // One cost that falls short is enough to block the upgrade.
                if(hasEnoughTreasures && ownedAmount < treasureRequirement.amount) {
                    hasEnoughTreasures = false;
                }
            }
        } else {
            // Without a next upgrade there is nothing to pay for, so the active button stays off.
            hasEnoughTreasures = false;
        }
        
        for(;i<rankUpElements.rankUpItems.Count;i++) {
            rankUpElements.rankUpItems[i].Configure(null, null, 0, false);
        }

		if(towerDefinition.isAtMaxUpgrade) {
            rankUpElements.upgradeButtonText.text = Singleton<AppLocalization>.instance.Get("TowerUpgrade_MaxUpgrade");
            rankUpElements.lockedGroupText.text = Singleton<AppLocalization>.instance.Get("TowerUpgrade_MaxUpgrade");
		} else {
			// Reads the data of the next rank, at index upgradeLevel + 1, to get its required
			// tower level.
			TowerUpgradeDataDM updt = clientData.towerUpgradeDataDM[towerDefinition.towerDM.upgradeSet.towerUpgradeDataIds[towerDefinition.upgradeLevel+1]];
            blockedByTowerLevel = towerDefinition.level < updt.reqTowerLevel;
            rankUpElements.levelDisclaimerText.text = string.Format(Singleton<AppLocalization>.instance.Get("TowerUpgrade_Lock"), updt.reqTowerLevel);
            rankUpElements.upgradeButtonText.text = string.Format(Singleton<AppLocalization>.instance.Get("TowerUpgrade_Upgrade"), (towerDefinition.upgradeLevel+1), towerDefinition.maxUpgradeLevel);
            rankUpElements.lockedGroupText.text = string.Format(Singleton<AppLocalization>.instance.Get("TowerUpgrade_NextUpgrade"), updt.reqTowerLevel);
        }

        rankUpElements.levelDisclaimerText.gameObject.SetActive(blockedByTowerLevel);

        // The active button needs all three: enough treasures, a high enough tower level, and a
        // rank below the maximum.
        bool showActiveButton = hasEnoughTreasures && !blockedByTowerLevel && !towerDefinition.isAtMaxUpgrade;
		rankUpElements.rankUpButtonActive.SetActive(showActiveButton);
		rankUpElements.rankUpButtonInactive.SetActive(!showActiveButton);
	}

	public void OnBlockedButton () {
		if(blockedByTowerLevel) {
            rankUpElements.upgradeLockedGroup.SetActive(true);
            Singleton<AudioFactory>.instance.PlaySfx("SND3241");
        }
	}

	public void HideLockedGroup () {
		rankUpElements.upgradeLockedGroup.SetActive(false);
        Singleton<AudioFactory>.instance.PlaySfx("SND3242");
	}

	public void OnUpgradeButton () {
        Singleton<AudioFactory>.instance.PlaySfx("SND3243");
        Singleton<SessionManager>
    .instance.TowerUpgrade(tDef, (r)=>{
            UserProfile up = Singleton<UserProfileManager>.instance.userProfile;
            // Reads the definition again from ownedTowers, because tDef still holds the stats from
            // before the upgrade.
            TowerDefinition td = up.ownedTowers[tDef.id];

            foreach (TowerRankUpItemController item in this.rankUpElements.rankUpItems)
            {
                item.glowContainer.gameObject.SetActive(true);
                // The sound is played once for each cost item.
                Singleton<AudioFactory>.instance.PlaySfx("SND3244");
            }
            // fromRankUp true tells TowerDetailController to pass the rank-up to its owner and
            // lets the items show their rank-up state.
            onUpgradeCb.Invoke(td, true, false);
            SendTowerUpgradedAnalytic(td);
        });
	}

    void SendTowerUpgradedAnalytic ( TowerDefinition newTower ) {
        var parameters = new ReportingUtils.TowerUpgraded () {
            towerId = newTower.towerId,
            skillId = newTower.towerDM.skillId,
            towerLevel = newTower.level,
            newUpgrade = newTower.upgradeLevel + 1,
            isMaxUpgrade = newTower.isAtMaxUpgrade
        };
        Reporting.TowerUpgraded ( parameters );	
     }

	////////////////////////////////////////////////
	///// 			SUB CLASSES					////
	///////////////////////////////////////////////

	[Serializable]
	public struct RankUpElements {

		public List<TowerRankUpItemController> rankUpItems;

		public Text levelDisclaimerText;

		public Text upgradeButtonText;
		public Text lockedGroupText;

		public GameObject rankUpButtonActive;
		public GameObject rankUpButtonInactive;

		public GameObject upgradeLockedGroup;
	}
}
