using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The coffer that stands in a loot slot of the results until its loot is shown: a normal or a
/// premium coffer, a lock over it when the loot was not earned, and greyed out when the battle was
/// lost. HideCoffer opens it once the loot icon has loaded.
/// </summary>
public class LootCofferController : MonoBehaviour
{
    public Image normalCoffer;
    public Image premiumCoffer;
    public GameObject lockedObject;
    public GameObject openVfx;

    public void Configure(bool earned, bool battleWon, bool premiumLoot)
    {
        gameObject.SetActive(true);

        normalCoffer.gameObject.SetActive(!premiumLoot);
        premiumCoffer.gameObject.SetActive(premiumLoot);

        Image coffer = premiumLoot ? premiumCoffer : normalCoffer;
        coffer.color = battleWon ? Color.white : Color.grey;

        lockedObject.SetActive(!earned);
        openVfx.SetActive(false);
    }

    public void HideCoffer()
    {
        normalCoffer.gameObject.SetActive(false);
        premiumCoffer.gameObject.SetActive(false);
        lockedObject.SetActive(false);
        openVfx.SetActive(true);
    }
}
