using UnityEngine;

/// <summary>
/// A hero's rarity as a row of stars, one per rarity step (COMMON one, LEGENDARY five). The
/// evolve preview lights the star that the next rarity would add.
/// </summary>
public class CollectionRarityStarsLogic : MonoBehaviour
{
    public GameObject[] currentRarityStars;
    public GameObject[] evolveRarityStars;

    /// <summary>
    /// Clears every star until a rarity is shown.
    /// </summary>
    public void Init()
    {
        SetStars(currentRarityStars, 0, 0);
        SetStars(evolveRarityStars, 0, 0);
    }

    public void ShowCurrentRarityStars(CharacterRarity rarity)
    {
        SetStars(currentRarityStars, 0, (int)rarity + 1);
        SetStars(evolveRarityStars, 0, 0);
    }

    /// <summary>
    /// Lights (or clears) the star after the current ones; legendary has no next star.
    /// </summary>
    public void ShowEvolveRarityStars(CharacterRarity rarity, bool show)
    {
        int nextStar = (int)rarity + 1;
        if (show && rarity != CharacterRarity.LEGENDARY)
        {
            SetStars(evolveRarityStars, nextStar, nextStar + 1);
        }
        else
        {
            SetStars(evolveRarityStars, 0, 0);
        }
    }

    /// <summary>
    /// Stars with an index in [from, to) are shown, the others hidden.
    /// </summary>
    internal static void SetStars(GameObject[] stars, int from, int to)
    {
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].SetActive(i >= from && i < to);
        }
    }
}
