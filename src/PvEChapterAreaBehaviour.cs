/*
 * Swaps between a background overlay and the area content when the world map UI raises its
 * blur-background events. Both references are optional, and when present they are always set to
 * opposite states.
 */
using UnityEngine;

public class PvEChapterAreaBehaviour : MonoBehaviour
{
    public GameObject bgOverlay;
    public GameObject areaContainer;

    void Awake()
    {
        // If no world map manager exists at Awake, the handlers are never subscribed and both
        // objects stay as placed.
        if (DisposableSingleton<WorldMapUIManager>.instance != null)
        {
            DisposableSingleton<WorldMapUIManager>.instance.OnShowBlurBackground += HandleOnShowBlurBackground;
            DisposableSingleton<WorldMapUIManager>.instance.OnHideBlurBackground += HandleOnHideBlurBackground;
        }
    }

    void HandleOnHideBlurBackground()
    {
        ShowBackgroundOverlay(false);
    }

    void HandleOnShowBlurBackground()
    {
        ShowBackgroundOverlay(true);
    }

    void ShowBackgroundOverlay(bool shouldShow)
    {
        if (bgOverlay != null)
        {
            bgOverlay.SetActive(shouldShow);
        }

        if (areaContainer != null)
        {
            areaContainer.SetActive(!shouldShow);
        }
    }
}
