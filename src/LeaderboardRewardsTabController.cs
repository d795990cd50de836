/*
 * Builds the leaderboard rewards tab. Configure stores the weekly reward, shows the extra
 * elements, loads the current week's season image and then creates one slot per reward id, stacked
 * downward under rewardsNode. Created controllers are kept in a list, so a later pass skips
 * indexes already filled and RemoveElements can destroy them all.
 */
using UnityEngine;
using UnityEngine.UI;
using Loading;
using System.Collections;
using Com.LiƤ.Collection;
using Canvas = UnityEngine.Canvas;
using System.Collections.Generic;

public class LeaderboardRewardsTabController : MonoBehaviour
{
    public Image seasonImg;

    /// <summary>
    /// Slot spacing, taken from the prefab's rect height; the prefab root must carry a
    /// RectTransform.
    /// </summary>
    public float areaPrefabHeight
    {
        get
        {
            return (rewardsSlotPrefab.transform as RectTransform).rect.height;
        }
    }


    public Transform rewardsNode;
    public GameObject rewardsSlotPrefab;
    public GameObject rewardsExtraElements;

    private ArenaWeeklyRewardDM weeklyReward;
    private List<LeaderboardRewardSlotController> controllersItems = new List<LeaderboardRewardSlotController>();


    public int RewardsSlotAmount()
    {
        if (weeklyReward != null)
        {
            return weeklyReward.arenaRewardIds.Length;
        }

        return 0;
    }

    public void RemoveElements()
    {
        for (int controllersItemI = 0; controllersItemI < controllersItems.Count; controllersItemI++)
        {
            controllersItems[controllersItemI].RemoveSlot();
        }

        controllersItems.Clear();
    }


    public IEnumerator Configure(ArenaWeeklyRewardDM currentArenaWR)
    {
        weeklyReward = currentArenaWR;

        rewardsExtraElements.SetActive(true);

        // Load season icon
        yield return StartCoroutine(
            LoadSeasonImage(seasonImg,
                            DisposableSingleton<ArenaSeasonManager>.instance.currentWeek.assetName,
                            DisposableSingleton<ArenaSeasonManager>.instance.currentWeek.bundleId));

        yield return StartCoroutine(PoblateSlots(weeklyReward.arenaRewardIds));
    }

    public void Hide()
    {
        rewardsExtraElements.SetActive(false);
    }

    private IEnumerator PoblateSlots(string[] ars)
    {
        for (int index = 0; index < ars.Length; index++)
        {
            // An index that already has a live controller is skipped, so a second Configure only
            // adds slots past the current count.
            if (index < controllersItems.Count && controllersItems[index] != null)
            {
                continue;
            }

            GameObject slot = GameObject.Instantiate(rewardsSlotPrefab);
            slot.transform.SetParent(rewardsNode.transform);
            slot.name = "Slot_" + index;

            // Slot n is centred half a height below its own top: with height 100, index 0 sits at
            // y -50 and index 2 at -250.
            Vector3 lPos = new Vector3(0, -(index) * areaPrefabHeight - (areaPrefabHeight / 2), 0);
            slot.transform.localScale = Vector3.one;
            slot.transform.localPosition = lPos;

            // Load data
            var slotController = slot.GetComponent<LeaderboardRewardSlotController>();
            // Each slot's data load finishes before the next slot is created.
            yield return StartCoroutine(slotController.SetData(ars[index]));

            controllersItems.Add(slotController);
        }

        yield return null;
    }

    private IEnumerator LoadSeasonImage(Image imageIcon, string assetPath, int bundleId)
    {
        Texture2DProxy tp = imageIcon.gameObject.AddComponent<Texture2DProxy>();
        yield return StartCoroutine(tp.ChangeAssetCoroutine(assetPath, bundleId));
        // The sprite spans the whole texture with a bottom-left pivot, and alpha is forced to 1 so
        // the image becomes visible.
        imageIcon.sprite = Sprite.Create(tp.texture, new Rect(0, 0, tp.texture.width, tp.texture.height), Vector2.zero);
        imageIcon.color = new Color(imageIcon.color.r, imageIcon.color.g, imageIcon.color.b, 1f);
    }
}
