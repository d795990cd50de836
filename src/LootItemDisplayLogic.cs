using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One loot icon as the store offers and leaderboard rewards show it: the icon loaded from its
/// bundle, the amount, rarity stars for hero loot and a background that sets hero loot apart.
/// </summary>
public class LootItemDisplayLogic : MonoBehaviour
{
    public Image lootImage;
    public Text lootAmountText;
    public GameObject loadingIcon;
    public GameObject[] rarityStars;
    public GameObject defaultBackground;
    public GameObject heroBackground;

    /// <summary>
    /// Alpha of the icon while the item can't be bought (waiting for a reset or restock).
    /// </summary>
    public float dimmedAlpha = 0.5f;

    /// <summary>
    /// Shows one star per rarity step (COMMON one, LEGENDARY five); no rarity hides them all.
    /// </summary>
    public void SetLootRarity(CharacterRarity? rarity)
    {
        CollectionRarityStarsLogic.SetStars(rarityStars, 0, rarity.HasValue ? (int)rarity.Value + 1 : 0);
    }

    public IEnumerator SetAndChangeAsset(string assetPath, int bundleId, int amount)
    {
        lootAmountText.gameObject.SetActive(true);
        lootAmountText.text = "x" + amount;

        loadingIcon.SetActive(true);
        lootImage.enabled = false;
        yield return StartCoroutine(lootImage.DownloadAndSetSpriteFromAssetBundle(assetPath, bundleId));
        lootImage.enabled = true;
        loadingIcon.SetActive(false);
    }

    /// <summary>
    /// Hero loot and hero treasures (DNA) get the hero background, everything else the default one.
    /// </summary>
    public void ConfigureIconBackground(LootDM lootDM)
    {
        bool heroLoot = lootDM != null && (lootDM.lootType == LootType.HERO ||
            (lootDM.lootType == LootType.TREASURE && ClientDataModel.current.heroTreasuresDM.ContainsKey(lootDM.lootId)));
        heroBackground.SetActive(heroLoot);
        defaultBackground.SetActive(!heroLoot);
    }

    public void HideLootAmount()
    {
        lootAmountText.gameObject.SetActive(false);
    }

    public void SetLootImageAlpha(bool fullAlpha)
    {
        Color color = lootImage.color;
        color.a = fullAlpha ? 1f : dimmedAlpha;
        lootImage.color = color;
    }
}
