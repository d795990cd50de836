using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One stage pill of the mission map. It shows the stage's number, title and status (locked,
/// unlocked, cleared); the pill of a stage just cleared plays its clear transition and the next
/// pill its unlock transition when the chapter triggers the pill animations. Tapping a playable
/// pill makes its stage the target stage and opens the PvE prebattle popup.
/// </summary>
public class StageController : MonoBehaviour
{
    /// <summary>
    /// The missions tutorial: the first stage's pill, then the second stage's once it unlocks.
    /// </summary>
    private const string FirstStageTutorialId = "TE00051";
    private const string SecondStageTutorialId = "TE00053";

    public Text stageNumberText;
    public Text stageTitleText;
    public Button stageButton;

    public GameObject lockedStatusObject;
    public GameObject unlockedStatusObject;
    public GameObject clearedStatusObject;

    public GameObject clearTransitionVfx;
    public AnimationClip clearTransitionClip;
    public GameObject unlockTransitionVfx;
    public AnimationClip unlockTransitionClip;

    /// <summary>
    /// Marks the pill that the "how to find" flow scrolled to; hidden once the pill is tapped.
    /// </summary>
    public GameObject howToFindHighlightContainer;

    private PveStageDataDM stageData;
    private PveStageDM stageDM;
    private StageStatus status = StageStatus.Locked;

    private void Awake()
    {
        howToFindHighlightContainer.SetActive(false);
        clearTransitionVfx.SetActive(false);
        unlockTransitionVfx.SetActive(false);
    }

    /// <summary>
    /// A stage in a transition status shows the status it leaves until its transition is
    /// triggered.
    /// </summary>
    public IEnumerator CreateStage(PveStageDataDM stagePrebattleData, int stageNumber, StageStatus stageStatus)
    {
        stageData = stagePrebattleData;
        status = stageStatus;

        // A stage's prebattle data and its stage share one id across the two tables.
        if (!ClientDataModel.current.pveStagesDM.TryGetValue(stageData.pveStageDataId, out stageDM))
        {
            Log.Error("StageController: stage data {0} has no stage of the same id", stageData.pveStageDataId);
        }

        stageNumberText.text = stageNumber.ToString();
        stageTitleText.text = Singleton<AppLocalization>.instance.Get(stageData.stageTitle);
        ShowStatus(status);
        Log.Debug("StageController: stage {0} {1} \"{2}\" {3}", stageNumber, stageData.pveStageDataId, stageTitleText.text, status);
        yield break;
    }

    public float GetClearTransitionLenght()
    {
        return clearTransitionClip != null ? clearTransitionClip.length : 0f;
    }

    public float GetUnlockTransitionLenght()
    {
        return unlockTransitionClip != null ? unlockTransitionClip.length : 0f;
    }

    public void TriggerClearTransition()
    {
        StartCoroutine(PlayTransition(clearTransitionVfx, GetClearTransitionLenght(), StageStatus.Cleared));
    }

    public void TriggerUnlockTransition()
    {
        StartCoroutine(PlayTransition(unlockTransitionVfx, GetUnlockTransitionLenght(), StageStatus.Unlocked));
    }

    public void OnFirstStageTutorialEvent()
    {
        Singleton<TutorialManager>.instance.ShowTutorialMessageAndHighlight(FirstStageTutorialId, transform.position, true, ClickOnStage);
    }

    /// <summary>
    /// Waits for the pill's unlock transition, so the highlight lands on the unlocked pill.
    /// </summary>
    public void OnSecondTutorialEvent()
    {
        StartCoroutine(SecondTutorialEventCR());
    }

    /// <summary>
    /// The pill's button. Locked pills and pills in a transition only play the refusal sound;
    /// taps are ignored until the map's animations are over or while a popup is open.
    /// </summary>
    public void ClickOnStage()
    {
        if (stageData == null)
        {
            return;
        }

        if (status != StageStatus.Unlocked && status != StageStatus.Cleared)
        {
            Singleton<AudioFactory>.instance.PlaySfx("SND2005");
            return;
        }

        if (!Singleton<MissionProgressManager>.instance.missionMapTransitionReady || PopupManager.TotalPopupCount > 0)
        {
            return;
        }

        if (stageDM == null)
        {
            Log.Error("StageController: no stage for {0}, the prebattle can't open", stageData.pveStageDataId);
            return;
        }

        howToFindHighlightContainer.SetActive(false);
        Singleton<AudioFactory>.instance.PlaySfx("SND2001");

        // PveDialogMessageManager and the battle begin read the target stage from here.
        Singleton<MissionProgressManager>.instance.SetTargetStageData(stageData, stageDM, status);
        PopupManager.ShowPopup(PopupModelBuilder.ShowPvEPreBattlePopUp(stageData, stageDM));
    }

    private IEnumerator PlayTransition(GameObject vfx, float length, StageStatus finalStatus)
    {
        vfx.SetActive(true);
        yield return new WaitForSeconds(length);
        vfx.SetActive(false);

        status = finalStatus;
        ShowStatus(status);
    }

    private IEnumerator SecondTutorialEventCR()
    {
        yield return new WaitForSeconds(GetUnlockTransitionLenght());
        Singleton<TutorialManager>.instance.ShowTutorialMessageAndHighlight(SecondStageTutorialId, transform.position, true, ClickOnStage);
    }

    private void ShowStatus(StageStatus shownStatus)
    {
        bool locked = shownStatus == StageStatus.Locked || shownStatus == StageStatus.UnlockTransition;
        bool cleared = shownStatus == StageStatus.Cleared;

        lockedStatusObject.SetActive(locked);
        unlockedStatusObject.SetActive(!locked && !cleared);
        clearedStatusObject.SetActive(cleared);
        stageButton.interactable = !locked;
    }
}
