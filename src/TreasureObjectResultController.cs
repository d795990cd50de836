/*
 * Fills one reward card from a loot item. It looks the loot up in the client data by loot type,
 * sets the localized name and description, and loads the matching icon. Unique hero treasures take
 * their own path, which also maps the treasure to a hero and shows the frame once that hero is
 * found. Icon loading runs in coroutines started by DisplayElement, and the coffer is hidden and
 * the particles started only after the icon download coroutine returns.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Battle2;

public class TreasureObjectResultController : MonoBehaviour
{
	public Text treasureName;
	public Text treasureDesc;
	public Text treasureQuantity;
	public GameObject quantityBox;
	public Image treasureImage;
	public GameObject treasureFrame;
	public LootCofferController coffersController;
	public GameObject lootParticles;
	public Image xpImage;
	
	/// <summary>
	/// Loot id of the element most recently shown by DisplayElement.
	/// </summary>
	private string lootId;
	/// <summary>
	/// Hero mapped to the shown unique treasure; read by ConfigureHeroIcon.
	/// </summary>
	private string heroSingleTreasureId;
	private bool heroSingleTreasure;

	public void ConfigureCoffer(bool earned, bool battleWon, bool premiumLoot)
	{
		if(coffersController != null)
		{
			coffersController.Configure(earned, battleWon, premiumLoot);
		}
	}

	/// <summary>
	/// Writes an x-prefixed total, so 3 becomes x3, while DisplayElement writes a plus-prefixed
	/// gain.
	/// </summary>
	public void SetTreasureAmount(int newAmount)
	{
		treasureQuantity.text = "x" + newAmount.ToString();
	}

	public void DisplayElement(LootItemData rewardContent,bool heroSingleTreasureParam = false)
	{
		Log.Debug("TreasureObjectResultController:DisplayNext:ConfigureElement, lootId: "+rewardContent.lootDm.lootId+" , heroSimpleParam: "+heroSingleTreasureParam);

		// Stored before the branches because ConfigureHeroIcon checks it when it starts.
		heroSingleTreasure = heroSingleTreasureParam;
		
		LootDM lootDM = rewardContent.lootDm;
		lootId = lootDM.lootId;
		treasureQuantity.text = "+" + rewardContent.lootAmount.ToString();
		quantityBox.SetActive(true);

		string _name = string.Empty;
		string _description = string.Empty;

		// hide xp small bar
		if (xpImage != null) xpImage.gameObject.SetActive(false);

		//UNIQUE HEROES LOGIC
		if(lootDM.lootType == LootType.TREASURE && heroSingleTreasureParam)
		{
			TreasureDM currentTreasureDM;
			// Unique treasures are looked up only among hero treasures. A miss leaves the name and
			// description empty but still starts ConfigureHeroIcon.
			if(ClientDataModel.current.heroTreasuresDM.TryGetValue(lootId, out currentTreasureDM))
			{
				// As in the other branches, the hero treasure name is shown localized.
				_name = Singleton<AppLocalization>.instance.Get(currentTreasureDM.name);
				_description = Singleton<AppLocalization>.instance.Get(currentTreasureDM.description);
				StartCoroutine(ConfigureTreasureIcon(currentTreasureDM.assetPath, currentTreasureDM.bundleId));

				string heroId;
				// Maps the treasure id to a hero id, stored for ConfigureHeroIcon, which is
				// started right after.
				if(ClientDataModel.heroTreasuresAssignmentMap.TryGetValue(currentTreasureDM.id, out heroId))
				{
					heroSingleTreasureId = heroId;
				}
				else
				{
					Log.Error("Error: heroTreasuresAssignmentsDM not found ! : treasureId : "+currentTreasureDM.id);
				}
			}
			else
			{
				Log.Error("Error: heroTreasuresDM not found ! : treasureId : "+lootId);
			}
			
			StartCoroutine(ConfigureHeroIcon());
		}

		else
		{
			string configuringAssetPath = string.Empty;
			// -2 means no branch found data. Each branch that finds its data overwrites it with
			// the asset's bundle id, and the check after the branches returns early while it is
			// still -2.
			int configuringAssetBundle = -2;

		
			if(lootDM.lootType == LootType.TREASURE)
			{
				TreasureDM currentTreasureDM;
				if(ClientDataModel.current.treasuresDM.TryGetValue(lootId, out currentTreasureDM))
				{
					_name = Singleton<AppLocalization>.instance.Get(currentTreasureDM.name);
					_description = Singleton<AppLocalization>.instance.Get(currentTreasureDM.description);
					configuringAssetPath = currentTreasureDM.assetPath;
					configuringAssetBundle = currentTreasureDM.bundleId;
				}
				else if(ClientDataModel.current.heroTreasuresDM.TryGetValue (lootId, out currentTreasureDM))
				{
					_name = Singleton<AppLocalization>.instance.Get(currentTreasureDM.name);
					_description = Singleton<AppLocalization>.instance.Get(currentTreasureDM.description);
					configuringAssetPath = currentTreasureDM.assetPath;
					configuringAssetBundle = currentTreasureDM.bundleId;
				}
			}
			else if(lootDM.lootType == LootType.HERO)
			{
				LootHeroesDM lootHeroDM;
				if(ClientDataModel.current.lootHeroesDM.TryGetValue(lootId, out lootHeroDM))
				{
					string heroId = lootHeroDM.characterId;
					
					CharacterDM characterDM = null;
					if(ClientDataModel.current.heroesDM.TryGetValue (heroId, out characterDM))
					{
						_name = Singleton<AppLocalization>.instance.Get(characterDM.characterName);
						_description = Singleton<AppLocalization>.instance.Get(characterDM.characterDescription);
						configuringAssetPath = characterDM.iconAsset1;
						configuringAssetBundle = characterDM.asset2dAssetBundleId;
					}
					else
					{
						Log.Error("Error: HERO on heroesDM not found ! : heroId : "+heroId);
					}
				}
				else
				{
					Log.Error("Error: HERO on lootHeroesDM not found ! : lootId : "+lootId);
				}
			}
			else if(lootDM.lootType == LootType.CURRENCY)
			{
				CurrencyDM currencyDM;
				if(ClientDataModel.current.currenciesDM.TryGetValue(lootId,out currencyDM))
				{
					// A non-empty loot title replaces the currency name, and either one is then
					// localized. A non-empty loot description is used as given, without
					// localization.
					_name = rewardContent.lootTitle == string.Empty ? currencyDM.name : rewardContent.lootTitle;
					_name = Singleton<AppLocalization>.instance.Get(_name);

					_description = rewardContent.lootDescription == string.Empty ? Singleton<AppLocalization>.instance.Get(currencyDM.description) : rewardContent.lootDescription;

					configuringAssetPath = currencyDM.bigIconAssetPath;
					configuringAssetBundle = currencyDM.bundleId;

					if(currencyDM.currency == Currency.GEM)
					{
						// A gem reward also refreshes the hard-currency display.
						StartCoroutine(Singleton<LCDController>.instance.UpdateHardCurrency());
					}
				}
			}
			else if(lootDM.lootType == LootType.POWER)
			{
				Log.Debug("TreasureObjectResultController:DisplayNext:ConfigureElement: Power");

				PowerDM powerDM;
				if(ClientDataModel.current.powersDM.TryGetValue(lootId,out powerDM))
				{
					_name = Singleton<AppLocalization>.instance.Get(powerDM.name_localizationId);
					
					_description = Singleton<AppLocalization>.instance.Get(powerDM.description_localizationId);
					
					configuringAssetPath = powerDM.assetPath;
					configuringAssetBundle = powerDM.bundleId;
				}
			}
			else if(lootDM.lootType == LootType.TOWER)
			{
				Log.Debug("TreasureObjectResultController:DisplayNext:ConfigureElement: Tower");
				TowerDM towerDM;
				// Hero towers are checked before monster towers.
				if(ClientDataModel.current.heroTowersDM.TryGetValue(lootDM.lootId,out towerDM))
				{
					_name = Singleton<AppLocalization>.instance.Get(towerDM.towerName);
					_description = Singleton<AppLocalization>.instance.Get(towerDM.towerDescription);
					configuringAssetPath = towerDM.iconAssetPath;
					configuringAssetBundle = towerDM.iconAssetBundleId;
				}
				else if(ClientDataModel.current.monsterTowersDM.TryGetValue(lootDM.lootId,out towerDM))
				{
					_name = Singleton<AppLocalization>.instance.Get(towerDM.towerName);
					_description = Singleton<AppLocalization>.instance.Get(towerDM.towerDescription);
					configuringAssetPath = towerDM.iconAssetPath;
					configuringAssetBundle = towerDM.iconAssetBundleId;
				}
			}
			else if(lootDM.lootType == LootType.PLAYERXP)
			{
				_name = Singleton<AppLocalization>.instance.Get ("tooltip_xp_title");
				_description = Singleton<AppLocalization>.instance.Get ("tooltip_xp_description");
				// -1 only clears the not-found marker. XP loot shows the user picture instead of a
				// downloaded icon, so no asset path is set.
				configuringAssetBundle = -1;
			}
			else if(lootDM.lootType == LootType.XPITEM)
			{
				XPItemDM xpItemDM = null;
				if(ClientDataModel.current.xPItemsDM.TryGetValue (lootDM.lootId, out xpItemDM))
				{
					_name = Singleton<AppLocalization>.instance.Get(xpItemDM.name);
					_description = Singleton<AppLocalization>.instance.Get(xpItemDM.description);
					configuringAssetPath = xpItemDM.assetPath;
					configuringAssetBundle = xpItemDM.bundleId;
				}
			}
			
			// Returning here also skips the name and description update at the end, so those
			// labels keep what they held before; the quantity was already set above.
			if(configuringAssetBundle == -2)
			{
				Log.Debug("Error, LootId can be found !");
				return;
			}
			
			if(lootDM.lootType == LootType.PLAYERXP )
			{
				// treatment for Player XP
				if (xpImage == null) {
					Log.Warning ("Trying to show a XP loot but no image is assigned");
				} else {
					xpImage.gameObject.SetActive (true);
					Singleton<AssetInstantiatorHelper>.instance.ConfigureUserPicture (xpImage, false);
				}
			} else {
				StartCoroutine(ConfigureTreasureIcon( configuringAssetPath, configuringAssetBundle ));
			}
		}

		if(treasureName!= null)
			treasureName.text = _name;
		
		if(treasureDesc != null)
			treasureDesc.text = _description;
	}

	/// <summary>
	/// Waits until the sprite is downloaded and set. Only when a coffer controller exists does it
	/// hide the coffer and, if assigned, show the loot particles and play their sound; the image is
	/// enabled last.
	/// </summary>
	IEnumerator ConfigureTreasureIcon(string iconAsset, int abId)
	{
		yield return StartCoroutine(treasureImage.DownloadAndSetSpriteFromAssetBundle(iconAsset, abId, null));
			
		if(coffersController != null)
		{
			coffersController.HideCoffer();

			if(lootParticles != null)
			{
				lootParticles.SetActive(true);
				Singleton<AudioFactory>.instance.PlaySfx("SND1117");
			}
		}
		
		if(treasureFrame != null)
			treasureFrame.SetActive(true);
		
		treasureImage.enabled = true;
	}

	IEnumerator ConfigureHeroIcon ()
	{
		// Runs only for unique hero treasures that have a mapped hero id.
		if( !heroSingleTreasure || heroSingleTreasureId == string.Empty ) yield break;

		CharacterDM characterDM = ClientDataModel.current.heroesDM.TryGetValue(heroSingleTreasureId);

		if(characterDM == null)
		{
			Log.Debug("Error: Character Hero Id not found : "+heroSingleTreasureId);
			yield break;
		}

		// The frame is shown only when the hero exists in the client data.
		if(treasureFrame != null)
			treasureFrame.SetActive(true);
	}
}
