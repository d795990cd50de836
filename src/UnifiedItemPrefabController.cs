/*
 * Drives one item slot that can show a monster, a loot entry, a treasure or DNA shard, a currency,
 * power, tower, XP item, player XP, or an empty slot. Each Init coroutine looks up definitions in
 * ClientDataModel and sets the should-show flags that ShowProperElements mirrors onto the visual
 * groups. It also builds a tooltip model with localized text and the player's owned amount, and
 * downloads the icon sprite from an asset bundle while the loading icon is visible. Pressing the
 * button shows that tooltip through TooltipManager, and releasing it closes the tooltip.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UnifiedItemPrefabController : MonoBehaviour
{
	public GameObject loadingIcon;

	public GameObject capturedImageObject;

	public GameObject rarityStarsContainer;

	public Text quantityText;

	public GameObject itemCanvas;

	public GameObject itemCanvasEmpty;

	public GameObject itemCanvasSelected;

	public Button button;

	[Header("DNA Elements")]
	public GameObject dnaContainer;

	public Image dnaVFXImage;

	public Image dnaPortraitImage;

	[Header("Enemy Elements")]
	public Image enemyPortrait;

	[Header("Loot Elements")]
	public Image lootPortrait;

	public GameObject[] lootRarityStarsObjects;

	[Header("XP Elements")]
	public GameObject xpContainer;

	public Image xpPortrait;

	/// <summary>
	/// Every SetupTooltipData call rebuilds this; OnButtonDown shows it only when it is not null.
	/// </summary>
	private TooltipManager.TooltipModel tooltipData;

	/// <summary>
	/// InitEmpty clears this; each Init overload that takes the flag sets it.
	/// </summary>
	private bool shouldShowTooltip = true;

	private CharacterDM _monsterDM;

	private bool shouldShowDNA;

	private bool shouldShowEnemy;

	private bool shouldShowLoot;

	private bool shouldShowXp;

	private string _tooltipSfx;

	private int _quantity;

	/// <summary>
	/// Kept from the CURRENCY branch so UpdateTooltip can rebuild the tooltip with the amount owned
	/// at press time.
	/// </summary>
	private CurrencyDM currencyDm;

	/// <summary>
	/// Static, so every slot shares the 0.3 second press debounce in OnButtonDown.
	/// </summary>
	private static float lastClick = 0f;

	private CharacterDM monsterDM
	{
		get
		{
			return _monsterDM;
		}
		// Setting a monster clears the quantity text; InitDNA rewrites it afterwards.
		set
		{
			_monsterDM = value;
			quantityText.text = string.Empty;
		}
	}

	public string tooltipSfx
	{
		private get
		{
			// With no sound assigned, a default is chosen by whether a monster is set and then
			// cached, so it no longer follows later changes to monsterDM.
			if (string.IsNullOrEmpty(_tooltipSfx))
			{
				_tooltipSfx = ((monsterDM != null) ? "SND6031" : "SND6022");
			}
			return _tooltipSfx;
		}
		set
		{
			_tooltipSfx = value;
		}
	}

	public int quantity
	{
		get
		{
			return _quantity;
		}
		set
		{
			_quantity = value;
			quantityText.text = _quantity.ToString();
		}
	}

	public IEnumerator InitDNA(CharacterDM characterDefinition, string requiredTreasureAmount, bool shouldShowTooltip = true)
	{
		// Set before Init so the monster branch picks the hero treasure icon instead of the
		// monster icon.
		shouldShowDNA = true;
		yield return StartCoroutine(Init(characterDefinition, 0, shouldShowTooltip));
		// Runs after Init, whose monsterDM setter blanked the quantity text.
		quantityText.text = requiredTreasureAmount;
	}

	public IEnumerator Init(CharacterDM monsterDefinition, int index, bool shouldShowTooltip = true)
	{
		// A null definition renders the slot as empty and returns before any flag or tooltip is
		// set.
		if (monsterDefinition == null)
		{
			yield return InitEmpty(index);
			yield break;
		}
		this.shouldShowTooltip = shouldShowTooltip;
		loadingIcon.SetActive(true);
		monsterDM = monsterDefinition;
		SetupTooltipData(Singleton<AppLocalization>.instance.Get(monsterDM.characterName), Singleton<AppLocalization>.instance.Get(monsterDM.characterDescription), string.Empty);
		shouldShowEnemy = true;
		ShowProperElements();
		string monsterIcon = monsterDefinition.iconAsset1;
		int assetBId = monsterDefinition.asset2dAssetBundleId;
		TreasureDM treasureDm;
		// With DNA on and a hero treasure listed under the character's treasure id, that
		// treasure's asset path and bundle replace the monster icon; the image loaded is still
		// enemyPortrait.
		if (shouldShowDNA && ClientDataModel.current.heroTreasuresDM.TryGetValue(monsterDefinition.character_treasureId, out treasureDm))
		{
			monsterIcon = treasureDm.assetPath;
			assetBId = treasureDm.bundleId;
		}
		yield return StartCoroutine(ConfigureIcon(enemyPortrait, monsterIcon, assetBId));
		loadingIcon.SetActive(false);
	}

	/// <summary>
	/// The parameter hides the field, so the field is reached through this. The text is written
	/// before the lookup so that the PLAYERXP branch can format it.
	/// </summary>
	public IEnumerator Init(string loot, string quantityText, bool shouldShowTooltip = true)
	{
		this.shouldShowTooltip = shouldShowTooltip;
		this.quantityText.text = quantityText;
		LootDM lootDef = Extensions.TryGetValue(ClientDataModel.current.lootsDM, loot);
		if (lootDef != null)
		{
			yield return StartCoroutine(InitWithTreasureId(lootDef.lootId, lootDef.lootType));
			yield break;
		}
		// An unknown loot id still runs ShowProperElements with the current flags, and the loading
		// icon is left as it was.
		Log.Error("No loot found for lootId {0}. Check the datamodel!", loot);
		ShowProperElements();
	}

	public IEnumerator InitWithTreasureId(string treasureId, LootType lootType, int quantity, bool shouldShowTooltip = true)
	{
		this.shouldShowTooltip = shouldShowTooltip;
		// The property writes the count into the label before the lookup, and the PLAYERXP branch
		// then wraps it in its localized template.
		this.quantity = quantity;
		// Resolves to the overload that takes an optional location, passed as none.
		yield return StartCoroutine(InitWithTreasureId(treasureId, lootType));
	}

	/// <summary>
	/// Picks an icon target, asset path, bundle id and tooltip per loot type. A failed lookup
	/// leaves the target null, so no download starts and only the flags set so far are shown.
	/// </summary>
	public IEnumerator InitWithTreasureId(string treasureId, LootType lootType, TooltipLocation? tooltipLocation = null)
	{
		loadingIcon.SetActive(true);
		string assetPath = string.Empty;
		int bundleId = -1;
		Image iconObjectToLoadAsset = null;
		if (lootType == LootType.TREASURE)
		{
			// Regular treasures are tried first. Only ids missing there are looked up as hero
			// treasures, which show as DNA with rarity stars from the hero the treasure is
			// assigned to.
			if (ClientDataModel.current.treasuresDM.TryGetValue(treasureId, out TreasureDM tdm))
			{
				iconObjectToLoadAsset = lootPortrait;
				SetupTooltipData(tdm, treasureId);
				shouldShowLoot = true;
			}
			else if (ClientDataModel.current.heroTreasuresDM.TryGetValue(treasureId, out tdm))
			{
				iconObjectToLoadAsset = dnaPortraitImage;
				shouldShowDNA = true;
				SetupTooltipData(tdm, treasureId);
				if (ClientDataModel.heroTreasuresAssignmentMap.TryGetValue(treasureId, out string heroId))
				{
					CharacterDM heroDm = null;
					if (ClientDataModel.current.heroesDM.TryGetValue(heroId, out heroDm))
					{
						SetLootRarity(heroDm.characterRarity);
					}
				}
			}
			// tdm is null when neither table has the id, which leaves the path empty.
			if (tdm != null)
			{
				assetPath = tdm.assetPath;
				bundleId = tdm.bundleId;
			}
		}
		else if (lootType == LootType.HERO)
		{
			if (ClientDataModel.current.lootHeroesDM.TryGetValue(treasureId, out LootHeroesDM lootHeroesDm))
			{
				iconObjectToLoadAsset = lootPortrait;
				shouldShowLoot = true;
				if (ClientDataModel.current.heroesDM.TryGetValue(lootHeroesDm.characterId, out CharacterDM heroDm))
				{
					assetPath = heroDm.iconAsset1;
					bundleId = heroDm.asset2dAssetBundleId;
					SetupTooltipData(Singleton<AppLocalization>.instance.Get(heroDm.characterName), Singleton<AppLocalization>.instance.Get(heroDm.characterDescription), string.Empty);
				}
				tooltipData.referenceGameObject = gameObject;
			}
		}
		else if (lootType == LootType.CURRENCY)
		{
			// The lookup writes straight into the field that UpdateTooltip reads.
			if (ClientDataModel.current.currenciesDM.TryGetValue(treasureId, out currencyDm))
			{
				assetPath = currencyDm.bigIconAssetPath;
				bundleId = currencyDm.bundleId;
				iconObjectToLoadAsset = lootPortrait;
				shouldShowLoot = true;
				SetupTooltipData(currencyDm);
				tooltipData.referenceGameObject = gameObject;
			}
		}
		else if (lootType == LootType.POWER)
		{
			if (ClientDataModel.current.powersDM.TryGetValue(treasureId, out PowerDM pdm))
			{
				assetPath = pdm.assetPath;
				bundleId = pdm.bundleId;
				iconObjectToLoadAsset = lootPortrait;
				shouldShowLoot = true;
				SetupTooltipData(pdm);
			}
		}
		else if (lootType == LootType.TOWER)
		{
			// Hero towers are checked before monster towers, so an id present in both uses the
			// hero tower's icon.
			if (ClientDataModel.current.heroTowersDM.TryGetValue(treasureId, out TowerDM tdm))
			{
				assetPath = tdm.iconAssetPath;
				bundleId = tdm.iconAssetBundleId;
			}
			else if (ClientDataModel.current.monsterTowersDM.TryGetValue(treasureId, out tdm))
			{
				assetPath = tdm.iconAssetPath;
				bundleId = tdm.iconAssetBundleId;
			}
			SetupTooltipData(tdm);
			iconObjectToLoadAsset = lootPortrait;
			shouldShowLoot = true;
		}
		else if (lootType == LootType.PLAYERXP)
		{
			SetupTooltipDataXP();
			// The localized template wraps whatever the label already holds; for example, a
			// quantity of 50 set earlier becomes the template's first format argument.
			quantityText.text = string.Format(Singleton<AppLocalization>.instance.Get("xp_amount"), quantityText.text);
			shouldShowXp = true;
		}
		else if (lootType == LootType.XPITEM)
		{
			if (ClientDataModel.current.xPItemsDM.TryGetValue(treasureId, out XPItemDM xpItemDm))
			{
				SetupTooltipData(xpItemDm);
				assetPath = xpItemDm.assetPath;
				bundleId = xpItemDm.bundleId;
				iconObjectToLoadAsset = lootPortrait;
				shouldShowLoot = true;
			}
		}
		// Runs before the download, so the chosen group is already active during the wait.
		ShowProperElements();
		if (iconObjectToLoadAsset != null)
		{
			yield return StartCoroutine(ConfigureIcon(iconObjectToLoadAsset, assetPath, bundleId));
		}
		else if (lootType == LootType.PLAYERXP)
		{
			// Player XP has no icon target, so the user's picture fills xpPortrait instead.
			Singleton<AssetInstantiatorHelper>.instance.ConfigureUserPicture(xpPortrait, false);
		}
		// Applied last because each SetupTooltipData call replaces the model, which would drop a
		// location set earlier.
		if (tooltipLocation.HasValue)
		{
			SetupTooltipUILocation(tooltipLocation.Value);
		}
		loadingIcon.SetActive(false);
	}

	public IEnumerator Init(string loot)
	{
		// This overload leaves shouldShowTooltip as it is; callers set it.
		loadingIcon.SetActive(true);
		LootDM lootDef = Extensions.TryGetValue(ClientDataModel.current.lootsDM, loot);
		if (lootDef != null)
		{
			yield return StartCoroutine(InitWithTreasureId(lootDef.lootId, lootDef.lootType));
		}
		else
		{
			Log.Error("No loot found for lootId {0}. Check the datamodel!", loot);
			ShowProperElements();
		}
		loadingIcon.SetActive(false);
	}

	public IEnumerator Init(PveRewardDM pveRewardDM, int index, bool shouldShowTooltip = true)
	{
		if (pveRewardDM == null)
		{
			yield return InitEmpty(index);
			yield break;
		}
		yield return StartCoroutine(Init(pveRewardDM.lootId));
		this.shouldShowTooltip = shouldShowTooltip;
		// Only amounts above one are shown: an amount of 5 shows "5", while 1 or 0 leaves the
		// label blank.
		quantityText.text = ((pveRewardDM.amount > 1) ? pveRewardDM.amount.ToString() : string.Empty);
	}

	public IEnumerator InitEmpty(int index)
	{
		// Together with the non-interactable button, this makes OnButtonDown and OnButtonUp do
		// nothing for an empty slot.
		shouldShowTooltip = false;
		itemCanvas.SetActive(false);
		itemCanvasEmpty.SetActive(true);
		button.interactable = false;
		quantityText.text = string.Empty;
		ShowProperElements();
		loadingIcon.SetActive(false);
		yield break;
	}

	public void SetLootRarity(CharacterRarity rarity)
	{
		// Activates the star object at the rarity's enum index. Other stars are not turned off,
		// and the array must be longer than that index.
		lootRarityStarsObjects[(int)rarity].SetActive(true);
	}

	/// <summary>
	/// Shows the captured overlay, sets alpha a on the loot, XP and DNA portraits but not on the
	/// enemy portrait, and hides the DNA effect.
	/// </summary>
	public void SetCaptured(bool showCapture, float a)
	{
		capturedImageObject.SetActive(showCapture);
		Color color = lootPortrait.color;
		color.a = a;
		lootPortrait.color = color;
		color = xpPortrait.color;
		color.a = a;
		xpPortrait.color = color;
		color = dnaPortraitImage.color;
		color.a = a;
		dnaPortraitImage.color = color;
		dnaVFXImage.gameObject.SetActive(value: false);
	}

	private void ShowProperElements()
	{
		enemyPortrait.gameObject.SetActive(shouldShowEnemy);
		lootPortrait.gameObject.SetActive(shouldShowLoot);
		dnaContainer.SetActive(shouldShowDNA);
		dnaPortraitImage.gameObject.SetActive(shouldShowDNA);
		dnaVFXImage.gameObject.SetActive(shouldShowDNA);
		xpContainer.SetActive(shouldShowXp);
	}

	private TooltipManager.TooltipModel SetupTooltipData(string title, string description, string subText)
	{
		tooltipData = new TooltipManager.TooltipModel();
		tooltipData.title = title;
		tooltipData.description = description;
		tooltipData.subText = subText;
		tooltipData.referenceGameObject = gameObject;
		// Inside a grid, the cell size is assigned, which marks the size as set so the model no
		// longer falls back to the anchor's sizeDelta.
		GridLayoutGroup grid = gameObject.GetComponentInParent<GridLayoutGroup>();
		if (grid != null)
		{
			tooltipData.size = grid.cellSize;
		}
		return tooltipData;
	}

	private TooltipManager.TooltipModel SetupTooltipData(TreasureDM tdm, string lootId)
	{
		string title = Singleton<AppLocalization>.instance.Get(tdm.name);
		string description = Singleton<AppLocalization>.instance.Get(tdm.description);
		// The owned amount is 0 when the profile has no entry for the id; with 3 owned, the
		// "tooltip_you_own" template gets 3 as its first argument.
		int result = 0;
		if (Singleton<UserProfileManager>.instance.userProfile.treasures.TryGetValue(lootId, out Treasure treasure))
		{
			result = treasure.amount;
		}
		string subText = string.Format(Singleton<AppLocalization>.instance.Get("tooltip_you_own"), result);
		return SetupTooltipData(title, description, subText);
	}

	private TooltipManager.TooltipModel SetupTooltipData(CurrencyDM cdm)
	{
		string title = Singleton<AppLocalization>.instance.Get(cdm.name);
		string description = Singleton<AppLocalization>.instance.Get(cdm.description);
		Currency currencyById = Singleton<MissionProgressManager>.instance.GetCurrencyById(cdm.currencyId);
		int result = 0;
		// Currencies outside these six cases show an owned amount of 0.
		if (currencyById == Currency.COIN)
		{
			result = Singleton<UserProfileManager>.instance.userProfile.GetCurrencyCoinsAmount();
		}
		else if (currencyById == Currency.GEM)
		{
			result = Singleton<UserProfileManager>.instance.userProfile.GetCurrencyGemsAmount();
		}
		else if (currencyById == Currency.TICKET)
		{
			result = Singleton<UserProfileManager>.instance.userProfile.GetCurrencyTicketAmount();
		}
		else if (currencyById == Currency.HEART)
		{
			result = Singleton<UserProfileManager>.instance.userProfile.GetCurrencyHeartsAmount();
		}
		else if (currencyById == Currency.TOKEN)
		{
			result = Singleton<UserProfileManager>.instance.userProfile.GetCurrencyTokenAmount();
		}
		else if (currencyById == Currency.NUKE)
		{
			result = Singleton<UserProfileManager>.instance.userProfile.GetCurrencyNukesAmount();
		}
		string subText = string.Format(Singleton<AppLocalization>.instance.Get("tooltip_you_own"), result);
		return SetupTooltipData(title, description, subText);
	}

	private TooltipManager.TooltipModel SetupTooltipData(PowerDM pdm)
	{
		string title = Singleton<AppLocalization>.instance.Get(pdm.name_localizationId);
		string description = Singleton<AppLocalization>.instance.Get(pdm.description_localizationId);
		int result = 0;
		Dictionary<Power, int> powers = Singleton<UserProfileManager>.instance.userProfile.powers;
		// A null powers dictionary and a power missing from it both yield 0.
		if (powers != null)
		{
			powers.TryGetValue(pdm.power, out result);
		}
		string subText = string.Format(Singleton<AppLocalization>.instance.Get("tooltip_you_own"), result);
		return SetupTooltipData(title, description, subText);
	}

	private TooltipManager.TooltipModel SetupTooltipData(TowerDM tdm)
	{
		string title = Singleton<AppLocalization>.instance.Get(tdm.towerName);
		string description = Singleton<AppLocalization>.instance.Get(tdm.towerDescription);
		int ownedCount = 0;
		Dictionary<string, TowerDefinition> ownedTowers = Singleton<UserProfileManager>.instance.userProfile.ownedTowers;
		// Ownership is a key check, so the count shown is only ever 0 or 1.
		if (ownedTowers != null && ownedTowers.ContainsKey(tdm.towerId))
		{
			ownedCount = 1;
		}
		string subText = string.Format(Singleton<AppLocalization>.instance.Get("tooltip_you_own"), ownedCount);
		return SetupTooltipData(title, description, subText);
	}

	private TooltipManager.TooltipModel SetupTooltipData(XPItemDM xpdm)
	{
		string title = Singleton<AppLocalization>.instance.Get(xpdm.name);
		string description = Singleton<AppLocalization>.instance.Get(xpdm.description);
		int ownedCount = Extensions.TryGetValue(Singleton<UserProfileManager>.instance.userProfile.xpItems, xpdm.xpItemId);
		string subText = string.Format(Singleton<AppLocalization>.instance.Get("tooltip_you_own"), ownedCount);
		return SetupTooltipData(title, description, subText);
	}

	private TooltipManager.TooltipModel SetupTooltipDataXP()
	{
		string title = Singleton<AppLocalization>.instance.Get("tooltip_xp_title");
		string description = Singleton<AppLocalization>.instance.Get("tooltip_xp_description");
		string subText = Singleton<AppLocalization>.instance.Get("tooltip_xp_you_own");
		// A missing or empty template gives an empty subtext instead of formatting the experience.
		if (string.IsNullOrEmpty(subText))
		{
			subText = string.Empty;
		}
		else
		{
			int exp = Singleton<UserProfileManager>.instance.userProfile.basicUserData.exp;
			subText = string.Format(Singleton<AppLocalization>.instance.Get("tooltip_xp_you_own"), exp);
		}
		return SetupTooltipData(title, description, subText);
	}

	private void UpdateTooltip()
	{
		// Only currency tooltips are refreshed before showing; other types keep the amounts read
		// at Init.
		if (currencyDm != null)
		{
			SetupTooltipData(currencyDm);
		}
	}

	public void SetupTooltipUILocation(TooltipLocation tooltipLocation)
	{
		// Without a model, the location is dropped with a warning and the tooltip keeps its
		// default placement.
		if (tooltipData != null)
		{
			tooltipData.tooltipLocation = tooltipLocation;
		}
		else
		{
			Log.Warning("[SetupTooltipUILocation] Trying to setup Tooltip location when no TooltipData available. Ignoring and using default tooltip location.");
		}
	}

	public void OnButtonDown()
	{
		if (button.interactable && shouldShowTooltip)
		{
			// A press less than 0.3 seconds after the previous one is ignored but still restarts
			// the timer: with presses at 1.0, 1.2 and 1.4, the second and the third are both
			// ignored.
			float sinceLastClick = Time.time - lastClick;
			lastClick = Time.time;
			if (!(sinceLastClick < 0.3f))
			{
				itemCanvasSelected.SetActive(true);
				if (tooltipData != null)
				{
					if (!string.IsNullOrEmpty(tooltipSfx))
					{
						Singleton<AudioFactory>.instance.PlaySfx(tooltipSfx);
					}
					UpdateTooltip();
					Singleton<TooltipManager>.instance.ShowTooltip(tooltipData);
				}
			}
		}
	}

	public void OnButtonUp()
	{
		// Release is not debounced, so it closes whatever tooltip TooltipManager holds, even after
		// an ignored press.
		if (button.interactable && shouldShowTooltip)
		{
			itemCanvasSelected.SetActive(false);
			Singleton<TooltipManager>.instance.CloseTooltip();
		}
	}

	private IEnumerator ConfigureIcon(Image iconObject, string iconAsset, int abId)
	{
		yield return StartCoroutine(Extensions.DownloadAndSetSpriteFromAssetBundle(iconObject, iconAsset, abId, null));
		// The Image is enabled only after the download coroutine finishes.
		iconObject.enabled = true;
	}
}
