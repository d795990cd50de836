/*
 * Turns a loot id into display data by looking it up in the client data model. GetLootDMData finds
 * the LootDM record, and GetLootData by id uses its loot type to call the type-specific overload.
 * That overload copies the asset path, bundle id, name, description and, for hero-related loot,
 * the character and rarity into a LootDataProxy. When a lookup fails, the proxy is still returned
 * with whatever fields were filled.
 */
using UnityEngine;
using System;
public class LootUtility
{
    /// <summary>
    /// Fields that are never filled keep their defaults: null strings, 0 for bundleId and null for
    /// rarity and lootType. Rarity is set only for hero-related loot.
    /// </summary>
    public class LootDataProxy
    {
	    public string assetPath;
        public int bundleId;
        public string bigIconAssetPath;
        public string name;
        public string description;
        public string characterId;
        public CharacterRarity? rarity;
        public LootType? lootType;
    }

    /// <summary>
    /// Returns null when the id is not in lootsDM.
    /// </summary>
    public static LootDM GetLootDMData (string lootId)
    {
        LootDM lootDM;
        if (ClientDataModel.current.lootsDM.TryGetValue (lootId, out lootDM))
        {
            return lootDM;
        }
        else
        {
        	return null;
        }
    }

    public static LootDataProxy GetLootData(string lootId)
    {
        LootDM lootDM = GetLootDMData(lootId);
        if (lootDM == null)
        {
            Log.Error ("Loot Utility/GetLootData : Loot Id '{0}' not found.", lootId);
            // A missing loot id is logged, and an empty proxy is returned instead of null, so
            // callers get an object even then.
            return new LootDataProxy ();
        }

        return GetLootData(lootDM.lootType, lootDM.lootId);
    }

    /// <summary>
    /// lootType on the proxy is set only when the matching record is found. Callers can check it
    /// for null to tell that the lookup failed.
    /// </summary>
    public static LootDataProxy GetLootData(LootType lootType, string lootId)
    {
        LootDataProxy lootDataProxy = new LootDataProxy();

        switch (lootType)
        {
            // Ordinary treasures are checked first. The hero treasure table is consulted only when
            // the id is not among them.
            case LootType.TREASURE:
            {
                TreasureDM treasureDM;
                if (ClientDataModel.current.treasuresDM.TryGetValue(lootId, out treasureDM))
                {
                    lootDataProxy.assetPath = treasureDM.assetPath;
                    lootDataProxy.bundleId = treasureDM.bundleId;
                    lootDataProxy.name = treasureDM.name;
                    lootDataProxy.description = treasureDM.description;
                    lootDataProxy.lootType = lootType;
                }
                else if (ClientDataModel.current.heroTreasuresDM.TryGetValue(lootId, out treasureDM))
                {
                    lootDataProxy.assetPath = treasureDM.assetPath;
                    lootDataProxy.bundleId = treasureDM.bundleId;
                    lootDataProxy.lootType = lootType;

                    string heroId = string.Empty;
                    if (ClientDataModel.heroTreasuresAssignmentMap.TryGetValue(lootId, out heroId))
                    {
                        CharacterDM characterDM = null;
                        if (ClientDataModel.current.heroesDM.TryGetValue(heroId, out characterDM))
                        {
                            lootDataProxy.rarity = characterDM.characterRarity;
                            lootDataProxy.name = characterDM.characterName;
                            lootDataProxy.description = characterDM.characterDescription;
                            lootDataProxy.characterId = characterDM.characterId;
                        }
                    }
                }
                break;
            }
            case LootType.HERO:
            {
                LootHeroesDM lootHeroDM;
                // Hero loot maps to a character id through lootHeroesDM, and all display data
                // comes from that character. The icon uses iconAsset1 and the bundle uses
                // asset2dAssetBundleId.
                if (ClientDataModel.current.lootHeroesDM.TryGetValue(lootId, out lootHeroDM))
                {
                    string heroId = lootHeroDM.characterId;
                    CharacterDM characterDM = null;
                    if (ClientDataModel.current.heroesDM.TryGetValue(heroId, out characterDM))
                    {
                        lootDataProxy.assetPath = characterDM.iconAsset1;
                        lootDataProxy.bundleId = characterDM.asset2dAssetBundleId;
                        lootDataProxy.name = characterDM.characterName;
                        lootDataProxy.description = characterDM.characterDescription;
                        lootDataProxy.characterId = characterDM.characterId;
                        lootDataProxy.rarity = characterDM.characterRarity;
                        lootDataProxy.lootType = lootType;
                    }
                }

                break;
            }
            case LootType.CURRENCY:
            {
                CurrencyDM currencyDM;
                if (ClientDataModel.current.currenciesDM.TryGetValue(lootId, out currencyDM))
                {
                    lootDataProxy.assetPath = currencyDM.assetPath;
                    lootDataProxy.bundleId = currencyDM.bundleId;
                    // Currencies also carry a separate big icon path.
                    lootDataProxy.bigIconAssetPath = currencyDM.bigIconAssetPath;
                    lootDataProxy.name = currencyDM.name;
                    lootDataProxy.description = currencyDM.description;
                    lootDataProxy.lootType = lootType;
                }
                break;
            }
            case LootType.POWER:
            {
                PowerDM powerDM;
                if (ClientDataModel.current.powersDM.TryGetValue(lootId, out powerDM))
                {
                    lootDataProxy.assetPath = powerDM.assetPath;
                    lootDataProxy.bundleId = powerDM.bundleId;
                    // Name and description are filled from the power's localization-id fields, not
                    // from plain text fields as in the other cases.
                    lootDataProxy.name = powerDM.name_localizationId;
                    lootDataProxy.description = powerDM.description_localizationId;
                    lootDataProxy.lootType = lootType;
                }
                break;
            }
            case LootType.TOWER:
            {
                TowerDM towerDM;
                // Hero towers are searched first and monster towers second. Both fill the proxy
                // the same way from the tower's icon and text fields.
                if (ClientDataModel.current.heroTowersDM.TryGetValue(lootId, out towerDM))
                {
                    lootDataProxy.assetPath = towerDM.iconAssetPath;
                    lootDataProxy.bundleId = towerDM.iconAssetBundleId;
                    lootDataProxy.name = towerDM.towerName;
                    lootDataProxy.description = towerDM.towerDescription;
                    lootDataProxy.lootType = lootType;
                }
                else if (ClientDataModel.current.monsterTowersDM.TryGetValue(lootId, out towerDM))
                {
                    lootDataProxy.assetPath = towerDM.iconAssetPath;
                    lootDataProxy.bundleId = towerDM.iconAssetBundleId;
                    lootDataProxy.name = towerDM.towerName;
                    lootDataProxy.description = towerDM.towerDescription;
                    lootDataProxy.lootType = lootType;
                }

                break;
            }
            case LootType.XPITEM:
            {
                // This lookup uses the single-argument TryGetValue and checks the result for null.
                XPItemDM xpItemDM = ClientDataModel.current.xPItemsDM.TryGetValue(lootId);
                if(xpItemDM != null)
                {
                    lootDataProxy.assetPath = xpItemDM.assetPath;
                    lootDataProxy.bundleId = xpItemDM.bundleId;
                    lootDataProxy.name = xpItemDM.name;
                    lootDataProxy.description = xpItemDM.description;
                    lootDataProxy.lootType = lootType;
                }
                break;
            }
            // An unhandled loot type is logged, and the proxy is returned with all fields at their
            // defaults.
            default:
            {
                Log.Error("Loot Utility/GetLootData : Loot Type Unknown");
                break;
            }
        }

        return lootDataProxy;
    }
}
