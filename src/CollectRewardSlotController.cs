/*
 * Fills one row of a reward-collection list from a NotificationReward and lets the player collect
 * it. The popup runs SetData as a coroutine. When the notification lacks an icon, title or
 * description, GetRewardLootInfo looks the loot up in ClientDataModel and caches its asset, title,
 * description and currency in fields, and SetData then loads the icon and fills the texts.
 * CollectRewardAction later reads the same cached lootDm, currencyType and amount to register the
 * row's index with the popup, update displayed values locally, play a sound, grey the row and
 * report the collection. SetData has to run first, because lootDm is only assigned during it.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;
using Multiverse.AssetInstantiatorHelper;
using Multiverse.CoreData;
using Multiverse.Profile;
using Multiverse.C25;
using Multiverse.ControllerData;
using Multiverse.Popup;
using Multiverse.Audio;
using Multiverse.Tutorial;
using Multiverse.Network;
using Multiverse.Localization;
using Multiverse.Reporting;

public class CollectRewardSlotController :  MonoBehaviour  {
	public Text rewardTitle;
	public Text rewardDesc;
	public Text rewardAmount;
	public Image rewardIcon;
	public Image xpIcon;
	public GameObject rewardSpecialBackground;

	public GameObject collectButton;
	public GameObject collectedButton;

	/// <summary>
	/// Position of this row in the popup's list. It is handed back to the popup on collect, because
	/// the popup claims rewards by index rather than by loot id.
	/// </summary>
	int rewardIndex;

	ArenaRewardDM aRewards;
	CollectRewardsPopupController collectRewardsController;

	string rewardLootId;
	string rewardLootTitle;
	string rewardLootDescription;
	string rewardLootAssetName;
	int rewardLootAssetBundle;
	/// <summary>
	/// Loot definition shared between setup and CollectRewardAction. It is set by the lootsDM
	/// lookups in SetData or GetRewardLootInfo, and a failed TryGetValue leaves it null.
	/// </summary>
	LootDM lootDm;

	int rewardAmountInt;
	Currency currencyType;
	/// <summary>
	/// Only GetRewardLootInfo sets this to true, for PLAYERXP loot. SetData resets it first so a
	/// value from an earlier call does not carry over.
	/// </summary>
	bool showXpIcon = false;
	/// <summary>
	/// Coroutine that fills the row. The popup yields on it, so slots fill one at a time.
	/// </summary>
	public IEnumerator SetData(NotificationReward notifReward, CollectRewardsPopupController crpc, int rIndex) {

		rewardLootId = notifReward.lootId;
		collectRewardsController = crpc;
		rewardIndex = rIndex;
		rewardAmountInt = notifReward.amount;
		showXpIcon = false;
		// Any missing display field triggers the full lookup, which also sets lootDm, currencyType
		// and showXpIcon. When all three fields are present, only lootDm is looked up, and
		// currencyType is resolved just for currency loot so CollectRewardAction can fake the
		// right balance.
		if(string.IsNullOrEmpty(notifReward.iconAsset) || string.IsNullOrEmpty(notifReward.title) || string.IsNullOrEmpty(notifReward.description)) {
			yield return StartCoroutine(GetRewardLootInfo(rewardIcon, rewardLootId));
		} else if (ClientDataModel.current.lootsDM.TryGetValue(rewardLootId, out lootDm) && lootDm.lootType == LootType.CURRENCY) {
			CurrencyDM cdm;
			if (ClientDataModel.current.currenciesDM.TryGetValue(lootDm.lootId, out cdm)) {
				currencyType = cdm.currency;
			}
		}
		// XP rewards show the user's picture in the separate xpIcon image. Otherwise a
		// notification iconAsset wins over the asset found by the lookup.
		if(showXpIcon) {
			xpIcon.gameObject.SetActive(true);
			AssetInstantiatorHelper.instance.ConfigureUserPicture(xpIcon, false);
		} else if (String.IsNullOrEmpty(notifReward.iconAsset)) {
			yield return StartCoroutine(LoadRewardIcon(rewardIcon, rewardLootAssetName, rewardLootAssetBundle));
		} else {
			yield return StartCoroutine(LoadRewardIcon(rewardIcon, notifReward.iconAsset, notifReward.bundleId));
		}

		// The notification title is treated as a localization key, while rewardLootTitle from the
		// lookup is used as it stands. The description goes through localization in both cases, so
		// rewardLootDescription holds a key or text meant for AppLocalization.Get.
		rewardTitle.text = (string.IsNullOrEmpty(notifReward.title)) ? rewardLootTitle : AppLocalization.instance.Get(notifReward.title);
		rewardDesc.text = AppLocalization.instance.Get(	(string.IsNullOrEmpty(notifReward.description)) ? rewardLootDescription : notifReward.description);
		rewardAmount.text = rewardAmountInt.ToString();

		ShowCollectButton();

		yield return null;
	}
	
	/// <summary>
	/// Runs from the collect button, or from the tutorial callback that GetRewardLootInfo registers
	/// for tower rewards.
	/// </summary>
	public void CollectRewardAction() {
		// Recorded first; the popup sends all collected indices in one claim when it closes.
		collectRewardsController.AddCollectedRewardIndex(rewardIndex);
		bool isHeroTreasure = false;
		bool hadThisHero = false;

		// showing this rewards
		if(lootDm != null && lootDm.lootType == LootType.CURRENCY) {
			int currentAmount = 0;
			if( currencyType == Currency.COIN ) {//coins
				currentAmount = UserProfileManager.instance.userProfile.GetCurrencyCoinsAmount();
			} else if( currencyType == Currency.GEM ) {//gems
				currentAmount = UserProfileManager.instance.userProfile.GetCurrencyGemsAmount();
			} else if( currencyType == Currency.TICKET ) {//tickets
				currentAmount = UserProfileManager.instance.userProfile.GetCurrencyTicketAmount();
			}
			CurrencyButtonGroupController.instance.FakeCurrencyValue(currencyType, currentAmount + rewardAmountInt);
		} else if( lootDm.lootType == LootType.TREASURE ) {
			TreasureDM tdm;
			if( ClientDataModel.current.heroTreasuresDM.TryGetValue(lootDm.lootId, out tdm) ) {
				isHeroTreasure = true;
			}
		} else if( lootDm.lootType == LootType.HERO ) {
			TreasureDM tdm;
			if( ClientDataModel.current.heroTreasuresDM.TryGetValue(lootDm.lootId, out tdm) ) {
				string hero;
				if(ClientDataModel.heroTreasuresAssignmentMap.TryGetValue(lootDm.lootId, out hero)) {
					CharacterDM heroDm;
					if(ClientDataModel.current.heroesDM.TryGetValue(hero, out heroDm)) {
						hadThisHero = UserProfileManager.instance.userProfile.UserAlreadyHadThisHero(heroDm.characterId);
						CharacterDefinition userHero = UserProfileManager.instance.userProfile.GetOwnedHeroById(heroDm.characterId);
						if( userHero != null ) {
							ReportingUtils.UnlockHeroCollection data = new ReportingUtils.UnlockHeroCollection();
							data.heroInfo = new ReportingUtils.HeroCollectionInfo();
							data.heroInfo.heroId = userHero.characterDM.characterId;
							data.heroInfo.heroName = userHero.characterDM.characterName;
							data.heroInfo.heroType = userHero.characterDM.characterType.ToString();
							data.heroInfo.heroRarity = userHero.rarity.ToString();
							data.heroInfo.heroClass = userHero.characterDM.characterClass.ToString();
							data.heroInfo.heroAttackType = userHero.characterDM.characterAttackType.ToString();
							data.heroInfo.heroHp = userHero.hp;
							data.heroInfo.heroAttack = userHero.atk;
							data.heroInfo.heroAttackSpeed = userHero.atkSpeed;
							data.heroInfo.heroMoveSpeed = userHero.moveSpeed;
							data.heroInfo.heroLevel = userHero.level;
							data.heroInfo.heroRank = userHero.rank;
							data.placeWasObtained = EarnedLootPopUpDataModel.EarnedComingFrom.RANKING_REWARD.ToString();
							data.qtyHeroTreasuresSpent = ClientDataModel.rarityRequirements[userHero.rarity];
							Reporting.UnlockHero(data);
						}
					}
				}
			}
		} else if( lootDm.lootType == LootType.TOWER ) {
			PopupManager.ShowPopup(PopupModelBuilder.ShowTowerEarnedPopUp(lootDm, true));
		} else if( lootDm.lootType == LootType.PLAYERXP ) {
			UserProfileManager.instance.userProfile.AddFakeXp(rewardAmountInt);
			if( UserProfileManager.instance.userProfile.canShowLevelUpPopup ) {
				PopupManager.ShowPopup(PopupModelBuilder.LevelUpResultPopup());
			}
		}
		AudioFactory.instance.PlaySfx("SND2122");
		ShowCollectedButton();
		GreyElements();

		// rewardType is HEROTREASURE for hero treasures, the type joined to the currency for
		// currency loot (CURRENCY_GEM for gems), and the loot type name otherwise. rewardName is
		// the title exactly as displayed.
		Reporting.CollectReward(new ReportingUtils.CollectRewardsReport() {
			rewardId = this.rewardLootId,
			rewardName = this.rewardTitle.text.ToString(),
			rewardType = isHeroTreasure ? "HEROTREASURE" : ((lootDm.lootType == LootType.CURRENCY) ? lootDm.lootType.ToString() + "_" + currencyType.ToString() : lootDm.lootType.ToString()),
			qtyRewards = this.rewardAmountInt,
			wasHero = hadThisHero
		});
	}
	

	void ShowCollectButton() {
		ConfigureButtons(true);
	}
	
	void ShowCollectedButton() {
		ConfigureButtons(false);
	}
	
	/// <summary>
	/// Exactly one of the two buttons is visible at a time.
	/// </summary>
	void ConfigureButtons(bool showCollect) {

		collectButton.SetActive(showCollect);
		collectedButton.SetActive(!showCollect);
	}

	/// <summary>
	/// Tints every text and both images grey to mark the row as collected.
	/// </summary>
	void GreyElements () {
		rewardTitle.color = Color.gray;
		rewardDesc.color = Color.gray;
		rewardAmount.color = Color.gray;
		rewardIcon.color = Color.gray;
		xpIcon.color = Color.gray;
	}

	/// <summary>
	/// Resolves the loot definition into asset name, bundle id, title, description and, for
	/// currency, currencyType. A bundle id of -2 marks that nothing was found. PLAYERXP sets -1
	/// instead, because it has no asset but is still a valid reward.
	/// </summary>
	IEnumerator GetRewardLootInfo(Image imageIcon, string rewardLootId) {
		rewardLootAssetName = string.Empty;
		rewardLootAssetBundle = -2;

		// Get loot id
		if (!ClientDataModel.current.lootsDM.TryGetValue(rewardLootId, out lootDm)) {
			Log.Error ("CollectRewardSlotController: rewardLootId " + rewardLootId + ", not found !");
			yield break;
		}

		// Get loot asset
		bool isHeroTreasure = false;
		// Regular treasures are checked before hero treasures. Only a hero treasure or a hero
		// turns on the special background.
		if (lootDm.lootType == LootType.TREASURE) {
			TreasureDM tdm;
			if (ClientDataModel.current.treasuresDM.TryGetValue(lootDm.lootId, out tdm)) {
				rewardLootAssetName = tdm.assetPath;
				rewardLootAssetBundle = tdm.bundleId;
				rewardLootTitle = AppLocalization.instance.Get(tdm.name);
				rewardLootDescription = tdm.description;
			} else if (ClientDataModel.current.heroTreasuresDM.TryGetValue(lootDm.lootId, out tdm)) {
				rewardLootAssetName = tdm.assetPath;
				rewardLootAssetBundle = tdm.bundleId;
				rewardLootTitle = tdm.name;
				rewardLootDescription = tdm.description;
				isHeroTreasure = true;
			}
		} else if (lootDm.lootType == LootType.HERO){
			LootHeroesDM lhdm;
			if (ClientDataModel.current.lootHeroesDM.TryGetValue(lootDm.lootId, out lhdm)) {
				string hero = lhdm.characterId;
				CharacterDM heroDm = null;
				if (ClientDataModel.current.heroesDM.TryGetValue(hero, out heroDm)) 
				{
					rewardLootAssetName = heroDm.iconAsset1;
					rewardLootAssetBundle = heroDm.asset2dAssetBundleId;
					rewardLootTitle = heroDm.characterName;
					rewardLootDescription = heroDm.characterDescription;
					isHeroTreasure = true;
				}
			}			
		} else if (lootDm.lootType == LootType.POWER){
			PowerDM pdm;
			if (ClientDataModel.current.powersDM.TryGetValue(lootDm.lootId, out pdm)) {
				rewardLootAssetName = pdm.assetPath;
				rewardLootAssetBundle = pdm.bundleId;
				rewardLootTitle = AppLocalization.instance.Get(pdm.name_localizationId);
				rewardLootDescription = pdm.description_localizationId;
			}			
		} else if (lootDm.lootType == LootType.CURRENCY) {
			CurrencyDM cdm;
			if( ClientDataModel.current.currenciesDM.TryGetValue(lootDm.lootId, out cdm) ) {
				rewardLootAssetName = cdm.assetPath;
				rewardLootAssetBundle = cdm.bundleId;
				rewardLootTitle = AppLocalization.instance.Get(cdm.name);
				rewardLootDescription = cdm.description;
				currencyType = cdm.currency;
			}
		} else if( lootDm.lootType == LootType.TOWER ) {
			TowerDM tdm;
			if( ClientDataModel.current.heroTowersDM.TryGetValue(lootDm.lootId, out tdm) ) {
				rewardLootAssetName = tdm.iconAssetPath;
				rewardLootAssetBundle = tdm.iconAssetBundleId;
				rewardLootTitle = AppLocalization.instance.Get(tdm.towerName);
				rewardLootDescription = tdm.skillId;
			} else if( ClientDataModel.current.monsterTowersDM.TryGetValue(lootDm.lootId, out tdm) ) {
				rewardLootAssetName = tdm.iconAssetPath;
				rewardLootAssetBundle = tdm.iconAssetBundleId;
				rewardLootTitle = AppLocalization.instance.Get(tdm.towerName);
				rewardLootDescription = tdm.skillId;
			}
			// Tower rewards also start a tutorial step that points at the first Text under the
			// collect button, inactive ones included, with CollectRewardAction as its callback.
			Text[] collectText = collectButton.GetComponentsInChildren<Text>(true);
			TutorialManager.instance.ShowTutorialMessageAndHighlight("TE00023", collectText[0].transform.position, false, CollectRewardAction);
		} else if (lootDm.lootType == LootType.PLAYERXP) {
			showXpIcon = true;
			rewardLootAssetBundle = -1;
			rewardLootTitle = AppLocalization.instance.Get("tooltip_xp_title");
			rewardLootDescription = "tooltip_xp_description";
		} else if (lootDm.lootType == LootType.XPITEM) {
			XPItemDM xpItemDM = ClientDataModel.current.xPItemsDM.TryGetValue(lootDm.lootId);
			if(xpItemDM != null) {
				rewardLootAssetName = xpItemDM.assetPath;
				rewardLootAssetBundle = xpItemDM.bundleId;
				rewardLootTitle = AppLocalization.instance.Get(xpItemDM.name);
				rewardLootDescription = xpItemDM.description;
			}
		}
		// Set after the type checks so it reflects this loot; it is false for every other type.
		rewardSpecialBackground.SetActive(isHeroTreasure);
		// treats unfound lootId
		if (rewardLootAssetBundle == -2) {
			Log.Error ("CollectRewardSlotController: lootId " + lootDm.lootId + ", not found !");
			yield break;
		}
	}	
	/// <summary>
	/// Loads the sprite from the asset bundle, then forces full opacity while keeping the current
	/// tint.
	/// </summary>
	IEnumerator LoadRewardIcon(Image imageIcon, string assetPath, int bundleId) {
		yield return StartCoroutine(imageIcon.DownloadAndSetSpriteFromAssetBundle(assetPath, bundleId));
		imageIcon.color = new Color(imageIcon.color.r, imageIcon.color.g, imageIcon.color.b, 1f); 
	}
}
