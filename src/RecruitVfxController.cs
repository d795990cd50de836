using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The recruit (hire) and evolve effect around a hero: the effect plays for the hero's rarity
/// (1 for COMMON to 5 for LEGENDARY), lighting that many stars, and shows the hero's name.
/// </summary>
public class RecruitVfxController : MonoBehaviour
{
    public Animator animator;
    public Text characterNameText;
    public GameObject characterNameContainer;
    public GameObject starsContainer;
    public GameObject[] stars;

    /// <summary>
    /// The effect hides its name and stars while off, so each run shows them anew.
    /// </summary>
    public void ActivateGameObject(bool active)
    {
        gameObject.SetActive(active);
        if (!active)
        {
            ShowCharacterName(false);
            ShowStarsContainer(false);
        }
    }

    public void RunRecruitAnimation(int rarity)
    {
        CollectionRarityStarsLogic.SetStars(stars, 0, rarity);
        animator.SetTrigger("Rarity" + rarity);
    }

    public void SetCharacterName(string characterName)
    {
        characterNameText.text = characterName;
    }

    public void ShowCharacterName(bool show)
    {
        characterNameContainer.SetActive(show);
    }

    public void ShowStarsContainer(bool show)
    {
        starsContainer.SetActive(show);
    }
}
