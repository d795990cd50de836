/*
 * Popup that shows earned loot through a LootEarnedResultController and chooses its setup by where
 * the loot came from: daily login (also shows the streak), level up, or anything else.
 * entryAnimationDone stays false until the result controller reports it can be skipped. Closing is
 * refused until then; after that it skips the animation, waits for the display to finish, runs the
 * dismiss action, and removes the popup.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using BeautifyEffect;

public class EarnedLootResultsPopUpController : PopupController
{
	public LootEarnedResultController treasuresResultController;

	public CanvasGroup popUpCanvasGroup;

	public GameObject dailyBonusContainer;
	public Text daysInARowText;

	protected EarnedLootPopUpDataModel earnedLootModel;

	public void Awake()
	{
		this.Init();		

		// Read after Init; the as-cast yields null if the popup model is a different type.
		earnedLootModel = popUpModel as EarnedLootPopUpDataModel;

		this.entryAnimationDone = false;
		if( earnedLootModel.comingFrom == EarnedLootPopUpDataModel.EarnedComingFrom.DAILY_LOGIN )
		{
			this.ShowTreasurePopup();
			// The loot display has already started here, so a missing dailyInfo only skips the
			// streak badge.
			if( earnedLootModel.dailyInfo == null ){
				Log.Error("EarnedLootModel.Awake: is coming from daily_login but dailyInfo object is null");
				return;
			}
			dailyBonusContainer.SetActive(true);
			daysInARowText.text = earnedLootModel.dailyInfo.streakAmount.ToString();
		}
		else if( earnedLootModel.comingFrom == EarnedLootPopUpDataModel.EarnedComingFrom.LEVEL_UP )
		{
			// The level-up path only waits for the skip point; it does not start ShowEarnedLoots.
			treasuresResultController.ConfigureLevelUp();
			StartCoroutine( WaitForDisplayFinished() );
		}
		else
		{
			ShowTreasurePopup();
		}
	}

	private void ShowTreasurePopup()
	{
		treasuresResultController.ConfigureLoots(earnedLootModel.lootData);
	
		StartCoroutine( ShowEarnedLoots() );
		StartCoroutine( WaitForDisplayFinished() );
	}

	private IEnumerator ShowEarnedLoots()
	{
		yield return this.StartCoroutine( treasuresResultController.ShowEarnedLootsCR() );
	}

	private IEnumerator WaitForDisplayFinished()
	{
		while( treasuresResultController.IsCanSkipFinished == false )
			yield return null;
		
		this.entryAnimationDone = true;
	}

	public void Close()
	{
		this.Close(false);
	}
	
	public override void Close( bool fromBackButton = false )
	{
		// Unity's overloaded equality makes this true for a destroyed component, so closing a
		// destroyed popup does nothing.
		if( this == null )
			return;
		
		// Restarting the routine keeps only the latest close request running.
		if( closeCR != null )
			StopCoroutine( closeCR );
		
		closeCR = StartCoroutine( CloseRoutine() );
	}
	
	private Coroutine closeCR;
	private IEnumerator CloseRoutine()
	{
		// A close request that comes before the skip point ends here without closing.
		if (!treasuresResultController.IsCanSkipFinished) {
			yield break;
		}
			
		this.treasuresResultController.skipAnimation();
		
			
		while (!treasuresResultController.IsDisplayFinished) {
			yield return null;
		}

		if( popUpModel != null && earnedLootModel.onDismissAction != null )
			earnedLootModel.onDismissAction();

		if (earnedLootModel.comingFrom == EarnedLootPopUpDataModel.EarnedComingFrom.LEVEL_UP) {
			Singleton<AudioFactory>.instance.PlaySfx( "SND2131" );
		}
		
		PopupManager.ClosePopup( popUpModel );

		RateUsCheckerController.CheckForRateUsPopUp();
	}
}
