/*
 * Drives the missions button on the world map. Init keeps a single click handler. When the player
 * may play missions, it also starts a coroutine that loads the last playable chapter's icon into a
 * container; otherwise it only hides the loading icon. Taps are ignored until isReadyToInteract is
 * set. After that they either invoke the handler or, for players who cannot play yet, play a sound
 * and show a popup naming the unlock level.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;


public class MissionsButtonController : BridaFen.MonoBehaviours.BaseBetterMonoBehaviour {

    public Button portalButton;
    public Transform chapterPrefabContainer;
    public GameObject loadingIcon;

    public GameObject[] hideWhenNoProgressElements;
    public GameObject[] hideWhenUnlockElements;

    /// <summary>
    /// Holds at most one listener, because AssignOnClickHandler clears it before adding.
    /// </summary>
    public event OnClickDelegate clickHandler = null;

    /// <summary>
    /// Set in Init's locked branch or at the very start of InstantiateChapterIcon, so taps are
    /// accepted while the chapter icon is still loading.
    /// </summary>
    private bool isReadyToInteract = false;

    public void Init(OnClickDelegate onClick) {
        if (Singleton<MissionProgressManager>.instance.IsPlayerAbleToPlayMissions()) {
            StartCoroutine(InstantiateChapterIcon());
            AssignOnClickHandler(onClick);
        } else {
            AssignOnClickHandler(onClick);
            loadingIcon.SetActive(false);
            isReadyToInteract = true;
        }
    }

    public void AssignOnClickHandler(OnClickDelegate onClick) {
        //Remove the other listeners
        clickHandler = null;
        clickHandler += onClick;
    }

    public void OnMissionsButtonTap() {
        if (!isReadyToInteract) {
            Log.Debug("OnMissionsButtonTap: Button is not ready yet. Please wait :)");
            return;
        }

        // Unlock state is checked again at tap time rather than taken from Init.
        if (Singleton<MissionProgressManager>.instance.IsPlayerAbleToPlayMissions()) {
            if (this.clickHandler != null) {
                this.clickHandler();
            }
        } else {
            Singleton<AudioFactory>.instance.PlaySfx(AudioSFXEnum.SND2005);
            // Show pop-up with a warning that the player can't play them yet
            PopupManager.ShowPopup(PopupModelBuilder.Ok(
                    string.Format(Singleton<AppLocalization>.instance.Get("missions_not_enough_lvl_t"), Singleton<MissionProgressManager>.instance.pveUnlockLevel),
                    string.Format(Singleton<AppLocalization>.instance.Get("missions_not_enough_lvl_m"), Singleton<MissionProgressManager>.instance.pveUnlockLevel),
                    PopupSceneRegistry.InfoTestPopup));
        }
    }

    private void HideLockElements() {
        HideElements(hideWhenUnlockElements);
    }

    private void HideNoProgressElements() {
        HideElements(hideWhenNoProgressElements);
    }

    /// <summary>
    /// A null array only logs a warning, and null entries are skipped.
    /// </summary>
    private void HideElements(GameObject[] elements) {
        if (elements == null) {
            Log.Warning("MissionsButtonController.HideElements: No elements to hide? Doing nothing.");

        } else {
            for (int i = 0; i < elements.Length; ++i) {
                GameObject element = elements[i];
                if (element != null) {
                    element.SetActive(false);
                }
            }
        }
    }

    private IEnumerator InstantiateChapterIcon() {
        isReadyToInteract = true;

        PveChapterDM lastPlayedChapter = Singleton<MissionProgressManager>.instance.GetLastChapterPlayed();
        // With no chapter played, the lock elements stay visible and no icon is loaded.
        if (lastPlayedChapter == null) {
            Log.Debug("Player haven't played any stage yet. Hiding no progress elements.");
            HideNoProgressElements();
            loadingIcon.SetActive(false);
            yield break;

        }

        PveChapterDM lastPlayableChapter = Singleton<MissionProgressManager>.instance.GetLastPlayableChapter();
        string chapterIconPrefabName = lastPlayableChapter.chapterIconPrefabName;
        var bundleId = lastPlayableChapter.bundleId;

        if (string.IsNullOrEmpty(chapterIconPrefabName)) {
            Log.Error("No chapter icon prefab name. No missions progress?");
            loadingIcon.SetActive(false);
            yield break;
        }

        // Lock elements are hidden only once a prefab name exists, just before loading starts.
        HideLockElements();

        loadingIcon.SetActive(true);

        // The loading icon stays on until the instantiation coroutine finishes, because this
        // coroutine yields on it.
        yield return StartCoroutine(Singleton<AssetInstantiatorHelper>.instance.InstantiatePrefabCoroutine(chapterPrefabContainer.gameObject, chapterIconPrefabName, bundleId));

        loadingIcon.SetActive(false);
    }
}
