/*
 * Builds the scrollable chapter list of a pop-up and closes it with a transition. Awake casts the
 * base pop-up model and triggers the transition in. Start sizes the content container to one grid
 * cell per chapter plus a trailing coming-soon cell and moves it to the target chapter. It then
 * starts one PopulateChapter coroutine per chapter, a frame apart, and each one instantiates a
 * slot and waits for that slot's own configuration. Closing goes through Close, which hides the
 * world-map blur and lets CloseRoutine trigger the transition out before handing the model back to
 * PopupManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChapterSelectionPopUpController : PopupController {

    public GameObject contentContainer;
    public GridLayoutGroup contentGridLayoutGroup;
    public GameObject chapterSlotPrefab;
    public Animator transitionAnimator;

    protected ChapterSelectionModel chapterSelectionModel;
    /// <summary>
    /// Set by the first overlay tap so that later taps are ignored while the close runs; Close
    /// called from elsewhere does not set it.
    /// </summary>
    private bool isClosing;
    private List<ChapterSlotController> chapterSlotControllerList = new List<ChapterSlotController>();

    public ChapterSelectionModel ChapterSelectionModel {
        get {
            return chapterSelectionModel;
        }
    }

    void Awake() {
        // Base initialisation runs before popUpModel is read and cast on the next line; the
        // as-cast leaves the model null if it is of another type.
        Init(true);

        this.chapterSelectionModel = this.popUpModel as ChapterSelectionModel;
        transitionAnimator.SetTrigger("TransitionIn");
    }

    IEnumerator Start () {
        if (Singleton<MissionProgressManager>.instance.pveChapterDMOrderedList != null) {
            // One extra cell holds the coming-soon slot, so 4 chapters give a container 5 cells
            // tall.
            int chaptersAmount = Singleton<MissionProgressManager>.instance.pveChapterDMOrderedList.Count + 1;

            contentContainer.GetComponent<RectTransform>().sizeDelta =
                new Vector2(contentGridLayoutGroup.cellSize.x, contentGridLayoutGroup.cellSize.y * chaptersAmount);

            //Si no hay targetChapter en los parametros de entrada, establecemos el último capitulo como targetChapter
            string targetChapterIdScrollOffset = this.chapterSelectionModel.highlightedChapter;
            if (string.IsNullOrEmpty(targetChapterIdScrollOffset)) {
                PveChapterDM currentChapter = Singleton<MissionProgressManager>.instance.currentLoadedChapter;
                targetChapterIdScrollOffset = currentChapter.chapterId;
            }

            int counter = 0;
            foreach (PveChapterDM pveChapter in Singleton<MissionProgressManager>.instance.pveChapterDMOrderedList) {
                //Search in the content container (including "Coming soon") for the position of the target chapter
                if (pveChapter.chapterId.Equals(targetChapterIdScrollOffset)) {
                    Log.Debug("Current chapter: " + targetChapterIdScrollOffset + ", counter: " + counter);
                    // Moves the container up by counter cell heights so the matching slot is at
                    // the top; with cells 300 high, the third chapter (counter 2) gives y = 600.
                    contentContainer.GetComponent<RectTransform>().localPosition = new Vector3(0, contentGridLayoutGroup.cellSize.y * (counter), 0);
                }

                // Slots are started one per frame and not awaited, so they configure concurrently;
                // counter is passed before it is incremented.
                StartCoroutine(PopulateChapter(pveChapter, counter++));
                yield return null;
            }

            // Coming soon
            StartCoroutine(PopulateChapter(null, counter++));
        }

        if(DisposableSingleton<WorldMapUIManager>.instance != null) {
            DisposableSingleton<WorldMapUIManager>.instance.ShowBlurBackground();
        }
    }

    /// <summary>
    /// Instantiates and prepares a single chapter icon
    /// </summary>
    /// <returns>The chapter.</returns>
    /// <param name="pveChapter">Pve chapter.</param>
    /// <param name="index">Chapter position in our screen</param>
    IEnumerator PopulateChapter(PveChapterDM pveChapter, int index) {
        GameObject chapterSlot = GameObject.Instantiate(chapterSlotPrefab);
        chapterSlot.transform.SetParent(contentContainer.transform);
        // The name uses the incoming index, but the post-increment means Configure and
        // ConfigureEmpty receive index plus one, so slot 0 is configured as 1 and takes the odd
        // layout.
        chapterSlot.name = "ChapterSlot" + index++;
        chapterSlot.transform.localScale = Vector3.one;
        chapterSlot.transform.localPosition = Vector2.zero;

        ChapterSlotController chapterSlotController = chapterSlot.GetComponent<ChapterSlotController>();
        if (pveChapter != null) {
            yield return StartCoroutine(chapterSlotController.Configure(pveChapter, index, this));
        } else {
            yield return StartCoroutine(chapterSlotController.ConfigureEmpty(index));
        }

        // Added only after configuration finishes, so the list order follows completion and can
        // differ from slot order.
        chapterSlotControllerList.Add(chapterSlotController);
    }

    /// <summary>
    /// Raises the overlay tap event.
    /// </summary>
    public void OnOverlayTap () {
        if (isClosing) {
            Log.Debug("OnOverlayTap: is closing! doing nothing!!!");
            return;
        }
        this.isClosing = true;
        Singleton<AudioFactory>.instance.PlaySfx("SND6013");

        this.Close();
    }

    public void Close() {
        this.Close(false);
    }

    /// <summary>
    /// Close() from a slot tap also ends up here, without setting isClosing.
    /// </summary>
    public override void Close(bool fromBackButton = false) {
        if (DisposableSingleton<WorldMapUIManager>.instance != null) {
            DisposableSingleton<WorldMapUIManager>.instance.HideBlurBackground();
        }

        StartCoroutine(CloseRoutine());
    }

    private IEnumerator CloseRoutine() {
        // The pop-up is handed back to PopupManager only 0.2 s after the out transition is
        // triggered.
        this.transitionAnimator.SetTrigger("TransitionOut");
        yield return new WaitForSeconds(0.2f);
        PopupManager.ClosePopup(this.popUpModel);
    }
}
