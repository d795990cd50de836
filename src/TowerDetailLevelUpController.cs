/*
 * Fills the level-up section of the tower detail panel: name, description, hp, power, energy and
 * level against the player's tower level cap, the experience bar, and the icon and name of the
 * current upgrade's skill. OnLevelUpButton either shows the blocked notice when the tower is at
 * the cap or opens the level-up popup. The popup's result goes to the callback passed to Init with
 * fromRankUp false and fromLevelUp true. A nested LevelCapStruct groups the cap-related objects
 * and the extra stats panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;

public class TowerDetailLevelUpController : MonoBehaviour {

	public Text nameText;
	public Text skillDescriptionText;
    public Text descriptionText;
	public Text hpText;
	public Text powerText;
    public Text energyText;
    public Text levelText;
    public Text onBarLevelText;

    public LevelCapStruct levelCapStruct;

    public Image skill2dImage;
	public Image expBarFilling;

    /// <summary>
    /// Callback taking the new definition and the fromRankUp and fromLevelUp flags. This controller
    /// always sets only fromLevelUp.
    /// </summary>
    private Action<TowerDefinition, bool, bool> onUpgradeCb;
    private TowerDefinition tDef;
    private SkillDM skillDM;
    public void Init (TowerDefinition tDef, Action<TowerDefinition, bool, bool> cb) {
        this.onUpgradeCb = cb;
        this.tDef = tDef;
        UpdateSkillDisplay(tDef);
		// HideStats also plays its close sound, so Init makes that sound every time the panel is
		// configured.
		HideStats();
	}

    private IEnumerator ChangeSkillAssetCoroutine(SkillDM skillDM) {
        // Each call adds a new Texture2DProxy component to the image object to load the icon.
        Texture2DProxy tp = skill2dImage.gameObject.AddComponent<Texture2DProxy>();
        yield return StartCoroutine(tp.ChangeAssetCoroutine(skillDM.icon2dAssetName, skillDM.icon2dBundleId));
        // If the texture fails to load, the previous sprite stays in place.
        if(tp.texture == null) {
            yield break;
        }

        // The sprite covers the whole texture, with its pivot at the bottom-left corner.
        skill2dImage.sprite = Sprite.Create(tp.texture, new Rect(0, 0, tp.texture.width, tp.texture.height), Vector2.zero);
    }

	public void UpdateSkillDisplay (TowerDefinition tDef) {
		// The skill comes from the current upgrade data, not from towerDM, so it can change when
		// the tower is ranked up.
		skillDM = ClientDataModel.current.skillsDM [tDef.upgradeDataDM.skillId];
		skillDescriptionText.text = Singleton<AppLocalization>.instance.Get(skillDM.skillName);
		StartCoroutine(ChangeSkillAssetCoroutine(skillDM));
	}

	public void UpdateUI(TowerDefinition towerDefinition) {
        tDef = towerDefinition;

		UpdateSkillDisplay(tDef);

		nameText.text = Singleton<AppLocalization>.instance.Get(towerDefinition.towerDM.towerName);
        descriptionText.text = Singleton<AppLocalization>.instance.Get(towerDefinition.towerDM.towerDescription);
        hpText.text = towerDefinition.hp.ToString();
        energyText.text = towerDefinition.energyCap.ToString();
        powerText.text = towerDefinition.pow.ToString();
		// The same string is written to both level labels, with the tower's level and the player's
		// current tower level cap as format arguments.
		onBarLevelText.text = levelText.text = string.Format(Singleton<AppLocalization>.instance.Get("TowerLevel_Level"), towerDefinition.level, Singleton<UserProfileManager>.instance.userProfile.currentTowerLevelCap);

        expBarFilling.fillAmount = TowerLevelUtils.GetTowerXpCurrentLevelPercentage(towerDefinition.xp);

        // Any blocked notice still showing is hidden on every refresh.
        levelCapStruct.levelUpBlockedContainer.SetActive(false);
        // Only one of the two cap containers is active, chosen by whether the player has reached
        // the maximum player level.
        levelCapStruct.levalCapReachedContainer.SetActive(Singleton<UserProfileManager>.instance.userProfile.maxPlayerLevelReached);
        levelCapStruct.levelCapNotReachedContainer.SetActive (!Singleton<UserProfileManager>.instance.userProfile.maxPlayerLevelReached);
        levelCapStruct.levelCapNotReachedText.text = string.Format(Singleton<AppLocalization>.instance.Get("towerCapReached"), Singleton<UserProfileManager>.instance.userProfile.levelRequiredForNextTowerLevelCap);   

		levelCapStruct.moreStatsController.SetTower(towerDefinition);
	}

    public void HideLevelUpBlockedContainer () {
        Singleton<AudioFactory>.instance.PlaySfx("SND3212");
        levelCapStruct.levelUpBlockedContainer.SetActive(false);
	}

	public void ShowStats () {
		levelCapStruct.moreStatsController.gameObject.SetActive(true);
        Singleton<AudioFactory>.instance.PlaySfx("SND3211");

        // Analytics
        var levelUpParameters = new ReportingUtils.TowerLevelUpStats () {
            towerId = this.tDef.towerId,
            skillId = this.tDef.towerDM.skillId,
            towerLevel = this.tDef.level,
            towerUpgrade = this.tDef.upgradeLevel+1,
        };
        Reporting.TowerLevelUpStats(levelUpParameters);
    }

	public void HideStats () {
		levelCapStruct.moreStatsController.gameObject.SetActive(false);
        Singleton<AudioFactory>.instance.PlaySfx("SND3212");
	}

	public void OnLevelUpButton () {
        // A tower at or above the cap shows the blocked notice and opens no popup.
        if(tDef.level >= Singleton<UserProfileManager>.instance.userProfile.currentTowerLevelCap) {
            Singleton<AudioFactory>.instance.PlaySfx("SND3221");
            levelCapStruct.levelUpBlockedContainer.SetActive(true);
        } else {
            Singleton<AudioFactory>.instance.PlaySfx("SND3223");
            var towerLevelUpDefinition = PopupModelBuilder.ShowTowerItemModel (this.tDef.id, (t) =>
            {
                // Reports a level-up, so TowerDetailController animates the stat gains and informs
                // its owner.
                onUpgradeCb.Invoke(t, false, true);
            });
            PopupManager.ShowPopup(towerLevelUpDefinition);
        }
	}

	////////////////////////////////////////////////
	///// 			SUB CLASSES					////
	///////////////////////////////////////////////

	[Serializable]
	public struct LevelCapStruct {
		public GameObject levelUpBlockedContainer;
		public GameObject levelCapNotReachedContainer;
		public GameObject levalCapReachedContainer;
		public Text levelCapNotReachedText;
		public TowerDetailMoreStats moreStatsController;
	}
}
