/*
 * Shows a season's stage pill with a locked or unlocked look. The Configure calls set
 * currentStageStatus, reset the canvas alpha to zero, switch on the matching icon or VFX elements,
 * and then activate the GameObject. CreateSeason only records the season id as stageId.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SeasonStageController : MonoBehaviour {

	public Image lockedStageIconImage;
	public Image unlockedStageIconImage;

	private string _stageId = string.Empty;
	public string stageId {
		get { return _stageId; }
		set { _stageId = value; }
	}

	public enum Status {
		Locked,
		Unlocked,
		UnlockTransition,
		LockTransition
	}
	public Status currentStageStatus;

	public TransitionVFXController unlockVFXController;

	public CanvasGroup visualCanvas;

	public void CreateSeason(SeasonDM outSeasonData) {
		Log.Debug("CreateSeasonStage :  " + outSeasonData.seasonId);
		stageId = outSeasonData.seasonId;
	}

	public void ConfigureSeasonStatusAvailable() {
		currentStageStatus = Status.Unlocked;
		ActiveCurrentStatus();
		this.gameObject.SetActive(true);
	}

	public void ConfigureSeasonStatusPast() {
		currentStageStatus = Status.Locked;
		ActiveCurrentStatus();
		this.gameObject.SetActive(true);
	}

	private void ActiveCurrentStatus() {
		// start the tranparency off, and let may animations start fade in
		visualCanvas.alpha = 0;

		// The two transition statuses show no icon here.
		switch (currentStageStatus) {
		case Status.Locked:
			ShowLockedIcon();
			break;
		case Status.Unlocked:
			ShowUnlockedIcon();
			break;
		default:
			break;
		}
	}

	void ShowLockedIcon() {
		lockedStageIconImage.gameObject.SetActive (true);
	}

	void HideLockedIcon() {
		lockedStageIconImage.gameObject.SetActive (false);
	}

	/// <summary>
	/// The VFX controller receives its status elements before its GameObject is activated.
	/// </summary>
	void ShowUnlockedIcon() {
		unlockVFXController.ActiveStatusElements ();
		unlockVFXController.gameObject.SetActive (true);
	}

	void HideUnlockedIcon() {
		unlockVFXController.gameObject.SetActive (false);

	}

	/// <summary>
	/// Shows the locked icon, waits four seconds, then switches the VFX to its transition elements
	/// and hides the locked icon.
	/// </summary>
	IEnumerator ShowUnlockTransition () {
		ShowLockedIcon ();
		yield return new WaitForSeconds (4f);
		unlockVFXController.ActiveTransitionElements ();
		unlockVFXController.gameObject.SetActive (true);
		HideLockedIcon ();

	}

	IEnumerator ShowLockTransition () {
		yield return null;
	}


}
