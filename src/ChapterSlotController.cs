/*
 * Configures one chapter slot in the chapter list and handles taps on it. Each slot has an even
 * and an odd visual variant, and setting indexInParent picks the matching set of canvases, icons
 * and path image, so Configure and ConfigureEmpty set it before touching any of those references.
 * Configure shows the playable, locked, current and highlighted states from
 * MissionProgressManager, spins the icon canvas for playable chapters, then loads the chapter icon
 * prefab and grays it when locked. ConfigureEmpty shows a disabled coming-soon slot. A tap on a
 * playable, non-current slot closes the pop-up and opens that chapter's mission map.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Holoville.HOTween;

public class ChapterSlotController : MonoBehaviour {

    public Text chapterNameText;
    public Text chapterDescription;
    public Button chapterButton;

    [Header("Selection Elements")]
    public GameObject selectLocked;
    public GameObject selectOn;
    public GameObject selectOff;

    [Header("Even icon elements")]
    public GameObject chapterIconEven;
    public GameObject canvasContainerEven;
    public GameObject canvasLockedEven;
    public GameObject canvasUnlockedEven;
    public GameObject canvasCurrentEven;
    public GameObject prefabIconContainerEven;
    public GameObject loadingIconEven;
    public GameObject completedIconEven;
    public GameObject pathImageEven;
    public GameObject highlightedVFXObjectEven;

    [Header("Odd icon elements")]
    public GameObject chapterIconOdd;
    public GameObject canvasContainerOdd;
    public GameObject canvasLockedOdd;
    public GameObject canvasUnlockedOdd;
    public GameObject canvasCurrentOdd;
    public GameObject prefabIconContainerOdd;
    public GameObject loadingIconOdd;
    public GameObject completedIconOdd;
    public GameObject pathImageOdd;
    public GameObject highlightedVFXObjectOdd;

    [HideInInspector]
    public bool isFullyLoaded = false;

    private PveChapterDM pveChapterDM;
    private bool isEven;
    private bool isAbleToPlayChapter;
    private GameObject canvasContainer;
    private GameObject canvasLocked;
    private GameObject canvasUnlocked;
    private GameObject canvasCurrent;
    private GameObject prefabIconContainer;
    private GameObject loadingIcon;
    private GameObject pathImage;

    private int _indexInParent;
    private int indexInParent {
        get {
            return _indexInParent;
        }
        // Parity of the index picks the variant: 3 is odd, so every private reference below points
        // at the Odd fields, while 4 picks the Even ones.
        set {
            isEven = value % 2 == 0;
            canvasContainer = isEven ? canvasContainerEven : canvasContainerOdd;
            canvasLocked = isEven ? canvasLockedEven : canvasLockedOdd;
            canvasUnlocked = isEven ? canvasUnlockedEven : canvasUnlockedOdd;
            canvasCurrent = isEven ? canvasCurrentEven : canvasCurrentOdd;
            prefabIconContainer = isEven ? prefabIconContainerEven : prefabIconContainerOdd;
            loadingIcon = isEven ? loadingIconEven : loadingIconOdd;
            pathImage = isEven ? pathImageEven : pathImageOdd;
            _indexInParent = value;
        }
    }

    private bool isOdd {
        get {
            return !isEven;
        }
    }

    private Sequence sequence;

    /// <summary>
    /// Will let us know if the canvas container must be animated or not
    /// </summary>
    public bool animateCanvas = true;
    /// <summary>
    /// Degrees turned by the canvas container in each one-second loop of AnimateCanvas.
    /// </summary>
    public float canvasAngleRotationPerSecond = 30f;


    ChapterSelectionPopUpController chapterMenuController;
    /// <summary>
    /// True when this is the chapter last played; such a slot shows the current marker and ignores
    /// taps.
    /// </summary>
    private bool itsOn;

    public IEnumerator Configure(PveChapterDM chapterDM, int index, ChapterSelectionPopUpController controller) {
        pveChapterDM = chapterDM;
        chapterMenuController = controller;

        chapterNameText.text = Singleton<AppLocalization>.instance.Get(pveChapterDM.chapterName);
        chapterDescription.text = Singleton<AppLocalization>.instance.Get(pveChapterDM.chapterDescription);

        // Must come before any use of canvasCurrent, canvasUnlocked, canvasLocked, loadingIcon or
        // prefabIconContainer, which are only assigned by this setter.
        this.indexInParent = index;
        chapterIconEven.SetActive(isEven);
        chapterIconOdd.SetActive(isOdd);

        itsOn = Singleton<MissionProgressManager>.instance.IsChapterLastPlayedOne(pveChapterDM);
        selectOn.SetActive(itsOn);
        selectOff.SetActive(!itsOn);

        isAbleToPlayChapter = Singleton<MissionProgressManager>.instance.IsChapterPlayable(pveChapterDM);
        selectLocked.SetActive(!isAbleToPlayChapter);
        canvasCurrent.SetActive(itsOn);
        canvasUnlocked.SetActive(isAbleToPlayChapter);
        canvasLocked.SetActive(!isAbleToPlayChapter);
        Log.Debug("ChapterSlotController: chapter {0} {1}{2}", pveChapterDM.chapterId, isAbleToPlayChapter ? "playable" : "locked", itsOn ? ", current" : string.Empty);

        if (isAbleToPlayChapter) {
            // Runs after indexInParent so that canvasContainer refers to the chosen variant.
            AnimateCanvas();
        }

        // Only the slot whose chapter id equals the model's highlightedChapter plays the sound,
        // turns on its variant's effect and clears the last target stage data in
        // MissionProgressManager.
        if (chapterDM.chapterId.Equals(controller.ChapterSelectionModel.highlightedChapter)) {
            Singleton<AudioFactory>.instance.PlaySfx("SND6015");

            if (isEven) {
                highlightedVFXObjectEven.SetActive(true);
            } else {
                highlightedVFXObjectOdd.SetActive(true);
            }

            Singleton<MissionProgressManager>.instance.CleanLastTargetStageData();
        }

        loadingIcon.SetActive(true);
        // The loading icon stays visible until the chapter's icon prefab has been instantiated
        // into the chosen container from its bundle.
        yield return StartCoroutine(Singleton<AssetInstantiatorHelper>.instance.InstantiatePrefabCoroutine(prefabIconContainer, pveChapterDM.chapterIconPrefabName, pveChapterDM.bundleId));

        if (!isAbleToPlayChapter) {
            // Set the image in grayscale
            RawImage iconImage = prefabIconContainer.GetComponentInChildren<RawImage>();
            // The grayscale shader is put on a new material built from the icon's current one, so
            // the original material is left unchanged; _EffectAmount 1 sets the full effect.
            Material gray = new Material(iconImage.material);
            gray.shader = Shader.Find("Separate Alpha Mask/With RGB/Sprites/GrayScale");
            gray.SetFloat("_EffectAmount", 1f);
            iconImage.material = gray;
        }
        loadingIcon.SetActive(false);

        this.isFullyLoaded = true;
    }

    public IEnumerator ConfigureEmpty(int index) {
        // The coming-soon slot has no chapter data, so its button is disabled, every state is
        // forced to locked and not current, and its path image is hidden.
        chapterButton.interactable = false;
        chapterNameText.text = Singleton<AppLocalization>.instance.Get("chapter_selection_coming_soon_title");
        chapterDescription.text = Singleton<AppLocalization>.instance.Get("chapter_selection_coming_soon_description");

        this.indexInParent = index;
        chapterIconEven.SetActive(isEven);
        chapterIconOdd.SetActive(isOdd);

        selectOn.SetActive(false);
        selectOff.SetActive(true);
        selectLocked.SetActive(true);
        canvasCurrent.SetActive(false);
        canvasUnlocked.SetActive(false);
        canvasLocked.SetActive(true);
        pathImage.SetActive(false);

        loadingIcon.SetActive(true);
        yield return StartCoroutine(Singleton<AssetInstantiatorHelper>.instance.InstantiatePrefabCoroutine(prefabIconContainer, "UI/PvE/chapter_thumb_coming_soon.prefab", -1));
        loadingIcon.SetActive(false);

        this.isFullyLoaded = true;
    }

    private void AnimateCanvas() {
        if (!animateCanvas) {
            return;
        }

        // Kills any earlier sequence so that a repeated call does not leave two tweens rotating
        // the same transform.
        if (sequence != null) {
            sequence.Kill();
            sequence = null;
        }

        sequence = new Sequence();
        // A loops value of -1 repeats forever, and Incremental makes each loop start where the
        // last one ended, so the container keeps turning: at 30 it reaches 30, 60 and 90 degrees
        // after 1, 2 and 3 seconds.
        sequence.loops = -1;
        sequence.loopType = LoopType.Incremental;
        sequence.Append(HOTween.To(canvasContainer.transform, 1.0f, new TweenParms().Prop("localRotation", Quaternion.AngleAxis(canvasAngleRotationPerSecond, Vector3.back)).Ease(EaseType.Linear)));
        sequence.Play();
    }

    public void OnButtonTap() {
        // Don't tap on mission in progress because it's selected yet ;)
        if (itsOn) {
            return;
        }

        // A locked chapter only plays a sound and stays on this screen.
        if (!isAbleToPlayChapter) {
            Singleton<AudioFactory>.instance.PlaySfx("SND6011");
            return;
        }
        Singleton<AudioFactory>.instance.PlaySfx("SND6012");

        Log.Debug("Chapter {0} - {1} have been tapped!", pveChapterDM.chapterId, pveChapterDM.chapterName);
        // Close triggers the pop-up's transition out and hides the blur, then the world map UI
        // manager is asked to go to this chapter's mission map.
        chapterMenuController.Close();
        DisposableSingleton<WorldMapUIManager>.instance.GoToSpecificMissionMapScene(pveChapterDM);
    }
}
