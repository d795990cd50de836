/*
 * Shows the player profile panel on the world map: level, XP bar, arena league icons, arena
 * points, rank and winning streak. When Show is given a previous XP amount and level, it animates
 * the changes from those values to the current ones. Start waits for initialization, caches the
 * shown and next league, localizes labels and hides the panel. HandleClick moves between Show and
 * Hide through a three-state status, and waitingForAnimationDone blocks clicks while ShowCoroutine
 * or HideCoroutine runs. ShowCoroutine replays XP level by level and then hands off to
 * PlayAPointsGreenBarVfx, which may swap league icons through UpdateArenaLeagueIcon. A Facebook
 * connect flow runs alongside; Hide and OnApplicationFocus may stop it through two stored
 * coroutine handles.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using I2.Loc;
using System.Collections.Generic;
using CognitoCore.Manifest;

public class PlayerProfileController : MonoBehaviour {
	/// <summary>
	/// HIDDEN is the starting state. Show and Hide set TRANSITION while their coroutines run;
	/// ShowCoroutine sets SHOWN once the XP replay is done, and HideCoroutine sets HIDDEN when it
	/// finishes.
	/// </summary>
	public enum PlayerProfileStatus {
		SHOWN,
		TRANSITION,
		HIDDEN
	}

	/// <summary>
	/// Pause in seconds used after the panel becomes visible, between replayed levels and before
	/// the points fade-in. HideCoroutine uses its own 0.35 s wait instead.
	/// </summary>
	private const float transitionDuration = 0.25f;

	public CanvasGroup canvasGroup;
	public GameObject container;
    public Text arenaPoints;
    public Text arenaPoints2;
    public GameObject arenaPointsTextContainerOn;
    public GameObject arenaPointsTextContainerOff;
    public Image arenaPointsProgression;
    public Image arenaPointsVfx;
    public Text playerName;
	public Text playerLeague;
    public Text playerLevel;
    public Text totalPointsText;
    public Text currentRankText;
	public Image playerPic;
	public Image playerXpProgress;
    public Image playerLeagueImage;
    public Animator playerProfileAnimation;
    public CanvasGroup pointsAndRankCanvasGroup;
    public Text totalArenaPointsQuantityText;
    public Text currentPlayerRankQuantityText;
    public Text currentLeagueTitleText;
    public Text nextLeaguetext;
    public Text nextLeagueTitleText;
    public Image nextLeagueImage;
    public GameObject nextLeagueVfx;
    public GameObject currentLeagueVfx;
    public GameObject maxArenaLeagueElements;
    public GameObject facebookButtonGO;
    public Text facebookButtonText;

    public GameObject LeagueUpVFx;    
    public Animator currentLeagueDownAnim;
    public Animator nextLeagueDownAnim;

    public GameObject userLevelUpVFx;

    public Text arenaPointsUp;
    public GameObject arenaPointsUpGO;
    public Text arenaPointsDown;
    public GameObject arenaPointsDownGO;

    public Text winningStreakCounterText;
    public Text winningStreakBonusText;
    public GameObject winningStreakGroupObj;
    public GameObject winningStreakVfx;

    /// <summary>
    /// Set by FacebookClickHandler. Cleared when a post-login coroutine finishes or when Hide
    /// cancels the flow. It blocks a second connect attempt and changes how Hide behaves.
    /// </summary>
    private bool isConnectingWithFb = false;
	private PlayerProfileStatus status = PlayerProfileStatus.HIDDEN;
	private Coroutine showCoroutine;
	/// <summary>
	/// Seconds taken by a full bar fill; each animation's duration scales with the fraction of the
	/// bar it covers. For example, earning half a level's XP animates over 0.5 s.
	/// </summary>
	private float expTransitionDurationFactor = 1f;
    /// <summary>
    /// League drawn as the current one. It comes once from the GameStateVariables handoff or else
    /// from the current league, and PlayAPointsGreenBarVfx replaces it after a league change.
    /// </summary>
    private ArenaLeaguesDM lastPlayerArenaLeague;
    private ArenaLeaguesDM nextPlayerArenaLeague;
    private Coroutine fbConnectCR;
    private Coroutine fbManagerConnectCR;
    /// <summary>
    /// True from Show or Hide until the matching coroutine ends; HandleClick ignores clicks while
    /// it is set.
    /// </summary>
    private bool waitingForAnimationDone = false;
    /// <summary>
    /// False when the last arena week played differs from the current week. In that case the stored
    /// previous arena points are zeroed before the points delta is computed.
    /// </summary>
    private bool itsSameArenaWeek = true;

    private static System.Action adx;

    /// <summary>
    /// Polls once per frame until the initialization state reaches OnlineReady, so the registration
    /// and data reads below run only after that point.
    /// </summary>
    IEnumerator Start(){

        while (InitializationManager.instance.CurrentState < InitializationManager.State.OnlineReady) {
            yield return null;
        }

        WorldMapUIManager.instance.PlayerProfileSceneRegistration(this);
        ConfigureFBButtonLabel();

        // Evaluated once here; ShowCoroutine reads the cached result later.
        itsSameArenaWeek = GameStateVariables.instance.lastPlayerArenaWeekPlayed == ClientDataModel.currentWeekDM;

        // The handed-off league is consumed and nulled so that only one Show uses it. Without a
        // handoff, the max-league elements are refreshed now; with one, they wait until the points
        // animation or the no-change path refreshes them.
        if (GameStateVariables.instance.lastPlayerArenaLeague != null)
        {
            lastPlayerArenaLeague = GameStateVariables.instance.lastPlayerArenaLeague;
            GameStateVariables.instance.lastPlayerArenaLeague = null;
        }
        else
        {
            lastPlayerArenaLeague = ArenaLeagueLevelsManager.instance.GetPlayerCurrentArenaLeague();
            UpdateMaxArenaLeagueElements();
        }

        // Both league fields must be set before ShowCoroutine starts UpdateArenaLeagueIcon, which
        // reads them.
        nextPlayerArenaLeague = ArenaLeagueLevelsManager.instance.GetNextArenaLeagueInList(lastPlayerArenaLeague);

        totalPointsText.text = AppLocalization.instance.Get("totalArenaPoints");
        currentRankText.text = AppLocalization.instance.Get("currentPlayerRank");
        currentLeagueTitleText.text = AppLocalization.instance.Get("currentLeague");
        nextLeagueTitleText.text = AppLocalization.instance.Get("nextLeague");

        // The panel starts invisible and lets clicks through. Show turns raycasts and interaction
        // back on, and ShowCoroutine sets alpha to 1.
        canvasGroup.alpha = 0.0f;
        canvasGroup.blocksRaycasts = false;
        canvasGroup.interactable = false;

        playerProfileAnimation.enabled = true;

        container.SetActive(false);
    }

    /// <summary>
    /// At the max league this shows the max-league elements and hides both arena-point text
    /// containers; below it, the reverse.
    /// </summary>
    private void UpdateMaxArenaLeagueElements() {
        var isMaxLeague = ArenaLeagueLevelsManager.instance.IsAtMaxArenaLeague();

        if (maxArenaLeagueElements != null) {
            maxArenaLeagueElements.SetActive(isMaxLeague);
        }

        DisplayArenaPointsElements(!isMaxLeague);
    }

    /// <summary>
    /// Both the On and Off containers receive the same state.
    /// </summary>
    private void DisplayArenaPointsElements(bool show) {
        if (arenaPointsTextContainerOn != null) {
            arenaPointsTextContainerOn.SetActive(show);
        }
        if (arenaPointsTextContainerOff != null) {
            arenaPointsTextContainerOff.SetActive(show);
        }
    }
    /// <summary>
    /// TRANSITION counts as active, so a panel that is still animating in or out reports true.
    /// </summary>
    public bool IsPlayerProfileActive()
    {
        return (status == PlayerProfileStatus.TRANSITION || status == PlayerProfileStatus.SHOWN);
    }

    /// <summary>
    /// Clicks are ignored while a show or hide animation is pending or while the curtain is not
    /// hidden.
    /// </summary>
    public void HandleClick() {
        if (waitingForAnimationDone || CurtainManager.instance.controller.status != CurtainManager.CurtainStatus.HIDDEN) {
            return;
        }

        if(status == PlayerProfileStatus.TRANSITION) {
            if(showCoroutine != null) {
                StopCoroutine(showCoroutine);
                showCoroutine = null;
            }

            // Forcing SHOWN is required because Hide returns early in any other state.
            status = PlayerProfileStatus.SHOWN;
            Hide();
		}
		else if(status == PlayerProfileStatus.SHOWN)
		{
			Hide();
		}
		else if(status == PlayerProfileStatus.HIDDEN && 
			WorldMapUIManager.instance.ScreenIdle())
		{
			Show();
		}
	}
		
	/// <summary>
	/// With the defaults -1 and 0, there are no previous values: ShowCoroutine shows current data
	/// without replaying XP or points. Any other pair triggers the replay. The call does nothing
	/// unless the panel is HIDDEN.
	/// </summary>
	public void Show(int lastPlayerExpAmount = -1, int lastPlayerLevel = 0)
	{
		if(status != PlayerProfileStatus.HIDDEN)
		{
			return;
		}

        waitingForAnimationDone = true;
        AudioFactory.instance.PlaySfx("SND2113");

        this.status = PlayerProfileStatus.TRANSITION;
		this.canvasGroup.blocksRaycasts = true;
		this.canvasGroup.interactable = true;

        // The handle is kept so HandleClick can stop the show mid-way.
        this.showCoroutine = StartCoroutine(ShowCoroutine(lastPlayerExpAmount, lastPlayerLevel));

	    WorldMapUIManager.instance.ShowBlurBackground();
	}

	public void Hide()
	{
		// Hide runs only from SHOWN, so a second call during the hide transition is ignored.
		if(status != PlayerProfileStatus.SHOWN)
		{
			return ;
		}

        // In the editor, Hide refuses to run while connecting. Elsewhere it cancels the connect
        // flow, logs out if the manager coroutine had started, and restores the button label.
        if (isConnectingWithFb && Application.isEditor) {
            Log.Debug("Trying to Hide when still connecting to facebook!");
            return;
        }

        if (isConnectingWithFb) {            
            if (fbConnectCR != null) {
                StopCoroutine(fbConnectCR);
            }
            if (fbManagerConnectCR != null) {
                // This coroutine was started on FacebookManager, so it has to be stopped through
                // that instance rather than this component.
                FacebookManager.instance.StopCoroutine(fbManagerConnectCR);
                FB.Logout();
            }
            
            isConnectingWithFb = false;
            ConfigureFBButtonLabel();
        }       

        WorldMapUIManager.instance.HideBlurBackground();

        this.status = PlayerProfileStatus.TRANSITION;        
        waitingForAnimationDone = true;
        AudioFactory.instance.PlaySfx("SND2129");

        StartCoroutine(this.HideCoroutine());

        // After the hide starts, the first gacha box of the premium store is looked up. If its
        // amount is no more than the player's gems, a store tutorial is activated. The store id
        // must resolve and its box list must hold at least one id.
        var premiumStoreId = ClientDataModel.current.storeConfigDM.premium_normalStoreId;
        var currentPremiumBoxName = ClientDataModel.current.normalStoreDM[premiumStoreId].gachaBoxIds[0];
        GachaBoxDM currentPremiumBox;
        if (ClientDataModel.current.gachaBoxesDM.TryGetValue(currentPremiumBoxName, out currentPremiumBox))
        {
            if (currentPremiumBox.amount <= UserProfileManager.instance.userProfile.gems)
            {
                WorldMapUIManager.instance.ActivateStoreButtonTutorials("TE00014");
            }
        }
        else
        {
            Log.Error("currentPremiumBoxName: " + currentPremiumBoxName + " doesnt exists in current gachaBoxesDM!!");
        }

        // The tutorial-notification check is passed to the level-up popup builder when that popup
        // is shown; otherwise the check runs immediately.
        if (UserProfileManager.instance.userProfile.canShowLevelUpPopup)
        {
            PopupManager.ShowPopup(PopupModelBuilder.LevelUpResultPopup(MailboxManager.instance.mbController.CheckForTutorialNotifications));
        }
        else
        {
            MailboxManager.instance.mbController.CheckForTutorialNotifications();
        }
    }

	/// <summary>
	/// Reactivates the container and switches off the streak and league effects left on by a
	/// previous show. It then yields one frame before starting the league icon load.
	/// </summary>
	private IEnumerator ShowCoroutine(int lastPlayerExpAmount = -1, int lastPlayerLevel = 0)
	{
        this.container.SetActive(true);
        winningStreakVfx.SetActive(false);
        currentLeagueVfx.SetActive(false);
        nextLeagueVfx.SetActive(false);

        yield return null;

		StartCoroutine(UpdateArenaLeagueIcon());

        // thereWhereChanges is false only when both parameters keep their defaults. The
        // prior-values path shows the old level, hides the points-and-rank group until the end,
        // and starts the arena bar at last week's progression.
        bool thereWhereChanges = true;
        if (lastPlayerLevel == 0 && lastPlayerExpAmount == -1)
        {
            this.playerLevel.text = UserProfileManager.instance.userProfile.basicUserData.level.ToString();
            thereWhereChanges = false;
        }
        else
        {
            this.playerLevel.text = lastPlayerLevel.ToString();
            pointsAndRankCanvasGroup.alpha = 0;
        }


        this.playerName.text = UserProfileManager.instance.userProfile.GetPlayerName();

        float lastArenaFactor = 0f;
        if (thereWhereChanges) {
            this.arenaPoints.text = ArenaLeagueLevelsManager.instance.GetPlayerLastArenaProgression(out lastArenaFactor);
            this.arenaPoints2.text = this.arenaPoints.text;
            this.arenaPointsProgression.fillAmount = lastArenaFactor;
            this.arenaPointsVfx.fillAmount = lastArenaFactor;
        } else {
            this.arenaPoints.text = ArenaLeagueLevelsManager.instance.GetPlayerArenaProgression(out lastArenaFactor);
            this.arenaPoints2.text = this.arenaPoints.text;
            this.arenaPointsProgression.fillAmount = lastArenaFactor;
            this.arenaPointsVfx.fillAmount = lastArenaFactor;
        }

        AssetInstantiatorHelper.instance.ConfigureUserPicture(playerPic, false);

        int currentPlayerLevel = UserProfileManager.instance.userProfile.basicUserData.level;
        if(!thereWhereChanges) {
            PlayerXPBounds currentXpBounds = ClientDataModel.indexedExpByLevel[currentPlayerLevel];
            // Fill is (exp − level start) / (next level − level start). For example, bounds
            // 100–300 with exp 150 give (150−100)/200 = 0.25.
            this.playerXpProgress.fillAmount = (float)(UserProfileManager.instance.userProfile.basicUserData.exp - currentXpBounds.currentXp) / (float)(currentXpBounds.nextLevelXp - currentXpBounds.currentXp);

        } else {
            PlayerXPBounds lastXpBounds = ClientDataModel.indexedExpByLevel[lastPlayerLevel];
            this.playerXpProgress.fillAmount = (float)(lastPlayerExpAmount - lastXpBounds.currentXp) / (float)(lastXpBounds.nextLevelXp - lastXpBounds.currentXp);

        }
		
		
        float currentTime = 0.0f;
        playerProfileAnimation.SetTrigger("ShowTrigger");

        this.totalArenaPointsQuantityText.text = UserProfileManager.instance.userProfile.basicUserData.arenaPoints.ToString();

        int rankPlace = UserProfileManager.instance.userProfile.basicUserData.currentRank;

        // A rank of 0 is shown as "---".
        this.currentPlayerRankQuantityText.text = rankPlace == 0 ? "---": rankPlace.ToString();

        var consecutiveWins = UserProfileManager.instance.userProfile.basicUserData.consecutiveWins;
        if(consecutiveWins == 0) {
            winningStreakGroupObj.gameObject.SetActive(false);
        }
        else {
            // With changes, the counter first shows one win fewer and steps up to the real count
            // after 0.4 s. For example, 3 wins shows "2", then "3"; a count of 0 leaves the text
            // empty.
            int winsCounter = thereWhereChanges ? consecutiveWins - 1 : consecutiveWins;
            winningStreakCounterText.text = winsCounter > 0 ? winsCounter.ToString() : string.Empty;
            string arenaPointsBonusText = "0";
            // The bonus is indexed by win count and clamped to the last entry; for example, 5
            // entries and 7 wins use entry 4. The array must hold at least one entry.
            if (consecutiveWins < ClientDataModel.current.arenaPointsBonuses.Length)
            {
                arenaPointsBonusText = ClientDataModel.current.arenaPointsBonuses[consecutiveWins].apBonusPercent.ToString();
            } else {
                arenaPointsBonusText = ClientDataModel.current.arenaPointsBonuses[ClientDataModel.current.arenaPointsBonuses.Length - 1].apBonusPercent.ToString();
            }
            winningStreakBonusText.text = AppLocalization.instance.Get("winning_streak_point_bonus").Replace("{0}", arenaPointsBonusText);
        }

        canvasGroup.alpha = 1f;
        yield return new WaitForSeconds(transitionDuration);

        if (consecutiveWins != 0 && thereWhereChanges) {
            yield return new WaitForSeconds(0.4f);
            winningStreakCounterText.text = consecutiveWins.ToString();
            winningStreakVfx.SetActive(true);
            AudioFactory.instance.PlaySfx("SND2130");
            yield return new WaitForSeconds(0.4f);
        }


		// With a prior level, this counts levels from the prior one through the current one
		// inclusive; for example, 4 to 6 gives 3. Without a prior level it is 1.
		int levelsToShowProgress = lastPlayerLevel > 0 ? currentPlayerLevel - lastPlayerLevel + 1 : 1;
		Dictionary<int, PlayerXPBounds> levelsAndStartExperience = new Dictionary<int, PlayerXPBounds>();
		for (int i = 0; i < levelsToShowProgress; i++)
		{
			if(lastPlayerLevel != 0)
			{
				levelsAndStartExperience.Add(lastPlayerLevel+i, ClientDataModel.indexedExpByLevel[lastPlayerLevel+i]);
			}
			else
			{
				// This branch is only reached when levelsToShowProgress is 1, so the same key is
				// added once.
				levelsAndStartExperience.Add(currentPlayerLevel, ClientDataModel.indexedExpByLevel[currentPlayerLevel]);
			}
		}

        var progressFillingSfxCount = 0f;
        var progressFillingSfxInterval = 0.05f;
		var levelCounter = 0;
		// The replay runs only with changes. From the second level onward, the level-up effect and
		// sound play.
		foreach(KeyValuePair<int, PlayerXPBounds> kv in levelsAndStartExperience)
		{
            if (thereWhereChanges == false) {
                break;
            }

			levelCounter++;
            if (levelCounter > 1) {
                userLevelUpVFx.SetActive(true);
                AudioFactory.instance.PlaySfx("SND2115");
            }

			// Worked example: prior level 4 with exp 250 and bounds 200–400; now level 5 with exp
			// 450 and bounds 400–700. Level 4 animates 250→400 (150/200 → 0.75 s). Level 5 has
			// alreadyHad 0 and left 250, so it animates 400→450 (50/300 ≈ 0.17 s).
			int alreadyHadExperience = kv.Key == lastPlayerLevel ? lastPlayerExpAmount - kv.Value.currentXp : 0;
			int startingExperience = kv.Value.currentXp; 
			int experienceLeftToNextLevel = kv.Key == currentPlayerLevel ? kv.Value.nextLevelXp - UserProfileManager.instance.userProfile.basicUserData.exp: 0;
			int endingExperience = kv.Value.nextLevelXp;
			float currentExperience = startingExperience;

			this.playerLevel.text = kv.Key.ToString();
			float expLevelTotalPoints = (float)(kv.Value.nextLevelXp - kv.Value.currentXp);
            float expEarnedFactor = (float)(endingExperience - experienceLeftToNextLevel - ((float)startingExperience + alreadyHadExperience));
			float expTransitionDuration = 0f;
			if (expLevelTotalPoints > 0f)
			{
				// A level whose span is 0 gets duration 0, so its loop is skipped.
				expTransitionDuration = this.expTransitionDurationFactor * expEarnedFactor / expLevelTotalPoints;
			}
			currentTime = 0.0f;

			while (currentTime < expTransitionDuration)
			{
				currentExperience = Mathf.Lerp((float)(startingExperience + alreadyHadExperience), (float)(endingExperience - experienceLeftToNextLevel), currentTime / expTransitionDuration);
				// Fill is relative to this level's span; in the example, exp 250 at level 4 gives
				// (250−200)/200 = 0.25.
				this.playerXpProgress.fillAmount = (currentExperience - kv.Value.currentXp) / expLevelTotalPoints;

				currentTime += Time.deltaTime;
                progressFillingSfxCount -= Time.deltaTime;
                if(progressFillingSfxCount <= 0) {
                    progressFillingSfxCount = progressFillingSfxInterval;
                }
                AudioFactory.instance.PlaySfx("SND2114");
				yield return null;
			}
			// Pauses between replayed levels and switches the level-up effect off again.
			if(levelsAndStartExperience.Count > 1) {
				yield return new WaitForSeconds(transitionDuration);
                userLevelUpVFx.SetActive(false);
			}
		}

        // Snaps the bar and label to the current values. This covers skipped replays and loops
        // that end short of their target.
        this.playerXpProgress.fillAmount = (float)(UserProfileManager.instance.userProfile.basicUserData.exp - ClientDataModel.indexedExpByLevel[currentPlayerLevel].currentXp) / (float)(ClientDataModel.indexedExpByLevel[currentPlayerLevel].nextLevelXp - ClientDataModel.indexedExpByLevel[currentPlayerLevel].currentXp);
        this.playerLevel.text = currentPlayerLevel.ToString();
        // SHOWN is set before the points animation, but waitingForAnimationDone stays true, so
        // clicks remain ignored until this coroutine ends.
        this.status = PlayerProfileStatus.SHOWN;

        if (levelsToShowProgress > 1) {
            // Shown only when at least one level was gained, with Hide as the tutorial's callback.
            TutorialManager.instance.ShowTutorialMessageAndHighlight("TE00019", arenaPointsProgression.transform.position, true, Hide);
        }

        // SHOW POINTS EARNED                        
        if (thereWhereChanges) {

            yield return new WaitForSeconds(0.4f);

            // In a new week, the delta is the whole current total. For example, 120 now with 80
            // stored gives +40 in the same week and +120 after a week change.
            if (!itsSameArenaWeek) {
                GameStateVariables.instance.lastPlayerArenaPoints = 0f;
            }

            // The rounded delta selects the label: 40 shows "+40", −15 shows "-15", and 0 shows
            // neither.
            float deltaArenaPoints = Mathf.Round(UserProfileManager.instance.userProfile.basicUserData.arenaPoints - GameStateVariables.instance.lastPlayerArenaPoints);
            if (deltaArenaPoints > 0) {
                arenaPointsUp.text = "+" + deltaArenaPoints.ToString();
                arenaPointsUpGO.SetActive(true);
            }
            else if (deltaArenaPoints < 0) {
                arenaPointsDown.text = deltaArenaPoints.ToString();
                arenaPointsDownGO.SetActive(true);
            }

            // Waits for the bar animation, then fades back in the points-and-rank group hidden at
            // the start.
            yield return StartCoroutine(PlayAPointsGreenBarVfx(deltaArenaPoints));

            yield return new WaitForSeconds(transitionDuration);            

            yield return StartCoroutine(CanvasGroupFadeLogic(pointsAndRankCanvasGroup, true));
        }        
        else {
            // The bar animation, which refreshes these elements on the changes path, is not run
            // here, so they are refreshed directly.
            UpdateMaxArenaLeagueElements();
        }

        arenaPointsUpGO.SetActive(false);
        arenaPointsDownGO.SetActive(false);



        showCoroutine = null;
        waitingForAnimationDone = false;
    }

    /// <summary>
    /// Animates the arena bar from last week's fraction to the current one over
    /// expTransitionDurationFactor × the distance covered. On promotion or at the max league, it
    /// first fills to 1 and then restarts from 0. On demotion, it drains to 0 and then restarts
    /// from 1.
    /// </summary>
    private IEnumerator PlayAPointsGreenBarVfx(float deltaArenaPoints) {

        float lastArenaFactor = 0f;
        float arenaFactor = 0f;

        
        var currentAPProgresion = ArenaLeagueLevelsManager.instance.GetPlayerArenaProgression(out arenaFactor);
        ArenaLeagueLevelsManager.instance.GetPlayerLastArenaProgression(out lastArenaFactor);
        int currentLeagueIdx = ArenaLeagueLevelsManager.instance.GetCurrentArenaLeagueIdx();
        int lastLeagueIdx = ArenaLeagueLevelsManager.instance.GetLastArenaLeagueIdx();
        bool isAtMaxArenaLeague = ArenaLeagueLevelsManager.instance.IsAtMaxArenaLeague();
        // Being at the max league counts as an increase and rules out a decrease. In that case the
        // fill writes below are skipped, so only the alpha pulse runs.
        bool isLeagueIncreased = currentLeagueIdx > lastLeagueIdx || isAtMaxArenaLeague;
        bool isLeagueDecreased = currentLeagueIdx < lastLeagueIdx && !isAtMaxArenaLeague;

        float startFactor = lastArenaFactor;
        float targetFactor = arenaFactor;
        arenaPointsVfx.gameObject.SetActive(true);
        if (isLeagueIncreased) {
            targetFactor = 1f;
        }

        if (isLeagueDecreased) {
            targetFactor = 0f;
        }

        // Both points labels are hidden during the animation and restored afterwards with the
        // final text.
        arenaPoints.transform.parent.gameObject.SetActive(false);
        arenaPoints2.transform.parent.gameObject.SetActive(false);

        float currentTime = 0f;
        float alpha = 0;
        float factor = 0;


        var expTransitionDuration = expTransitionDurationFactor * Mathf.Abs(targetFactor - startFactor);
        while (currentTime < expTransitionDuration) {
            // The alpha pulse goes 0.5 → 1 → 0.5 over the run, because −0.5..0.5 maps through 1 −
            // |x|.
            alpha = Mathf.Lerp(-0.5f, 0.5f, currentTime / (expTransitionDuration));
            arenaPointsVfx.color = new Color(arenaPointsVfx.color.r, arenaPointsVfx.color.g, arenaPointsVfx.color.b, 1f - Mathf.Abs(alpha));

            factor = Mathf.Lerp(startFactor, targetFactor, currentTime / expTransitionDuration);

            // Within 0.01 of the target, both bars snap to it and the time is pushed to the end,
            // so the loop stops after this pass.
            if (Mathf.Abs(targetFactor - factor) < 0.01f) {
                arenaPointsVfx.fillAmount = targetFactor;
                arenaPointsProgression.fillAmount = targetFactor;
                currentTime = expTransitionDuration;
                yield return null;
            }
            
            if (!isAtMaxArenaLeague) {
                arenaPointsVfx.fillAmount = factor;
                arenaPointsProgression.fillAmount = factor;
                if (deltaArenaPoints > 0) {
                    AudioFactory.instance.PlaySfx("SND2116");
                }
                else {
                    AudioFactory.instance.PlaySfx("SND2118");
                }
            }
            
            currentTime += Time.deltaTime;
            yield return null;
        }

        // Second phase worked example: last fraction 0.8, promoted with a new fraction of 0.3. The
        // first phase runs 0.8→1 in 0.2 s, and this phase runs 0→0.3 in 0.3 s.
        if (isLeagueIncreased || isLeagueDecreased) {

            startFactor = isLeagueIncreased ? 0f : 1f;
            targetFactor = arenaFactor;

            // The promotion or demotion effects are chosen by the sign of the points delta, not by
            // the league flags.
            if (deltaArenaPoints > 0) {
                LeagueUpVFx.SetActive(true);
                AudioFactory.instance.PlaySfx("SND2117");
            }
            else {
                currentLeagueDownAnim.enabled = true;
                nextLeagueDownAnim.enabled = true;
                AudioFactory.instance.PlaySfx("SND2119");
            }

            // The cached leagues are refreshed before the icons reload. The reload is not awaited,
            // so it runs alongside the second fill.
            lastPlayerArenaLeague = ArenaLeagueLevelsManager.instance.GetPlayerCurrentArenaLeague();
            nextPlayerArenaLeague = ArenaLeagueLevelsManager.instance.GetPlayerNextArenaLeague();

            StartCoroutine(UpdateArenaLeagueIcon(deltaArenaPoints > 0));

            currentTime = 0f;
            expTransitionDuration = this.expTransitionDurationFactor * Mathf.Abs(targetFactor - startFactor);
            while (currentTime < expTransitionDuration) {
                alpha = Mathf.Lerp(-0.5f, 0.5f, currentTime / (expTransitionDuration));
                arenaPointsVfx.color = new Color(arenaPointsVfx.color.r, arenaPointsVfx.color.g, arenaPointsVfx.color.b, 1f - Mathf.Abs(alpha));

                factor = Mathf.Lerp(startFactor, targetFactor, currentTime / expTransitionDuration);

                if (Mathf.Abs(targetFactor - factor) < 0.01f) {
                    arenaPointsVfx.fillAmount = targetFactor;
                    arenaPointsProgression.fillAmount = targetFactor;
                    currentTime = expTransitionDuration;
                    yield return null;
                }

                if (!isAtMaxArenaLeague) {
                    arenaPointsVfx.fillAmount = factor;
                    arenaPointsProgression.fillAmount = factor;
                    AudioFactory.instance.PlaySfx("SND2114");
                }

                currentTime += Time.deltaTime;
                yield return null;
            }
        }

        arenaPoints.transform.parent.gameObject.SetActive(true);
        arenaPoints2.transform.parent.gameObject.SetActive(true);

        arenaPoints.text = currentAPProgresion;
        this.arenaPoints2.text = this.arenaPoints.text;

        // The progression bar ends at the exact current fraction, whatever the animation reached.
        arenaPointsProgression.fillAmount = arenaFactor;

        arenaPointsVfx.gameObject.SetActive(false);

        UpdateMaxArenaLeagueElements();

    }

    /// <summary>
    /// Each call adds new Texture2DProxy components to both league images and waits for their
    /// assets to load. When there is no next league, the next-league text, image and title are
    /// hidden. The effect reset is scheduled even when no league is cached.
    /// </summary>
    private IEnumerator UpdateArenaLeagueIcon(bool leagueIncrementEvent = false)
    {
		Texture2DProxy lastLeagueTp = null;
		Texture2DProxy nextLeagueTp = null;
        if (lastPlayerArenaLeague != null)
        {
            this.playerLeague.text = AppLocalization.instance.Get(lastPlayerArenaLeague.leagueName);
            lastLeagueTp = this.playerLeagueImage.gameObject.AddComponent<Texture2DProxy>();
			yield return StartCoroutine(lastLeagueTp.ChangeAssetCoroutine(lastPlayerArenaLeague.assetPath, lastPlayerArenaLeague.bundleId));

            if (nextPlayerArenaLeague != null)
            {
                this.nextLeaguetext.text = AppLocalization.instance.Get(nextPlayerArenaLeague.leagueName);
                nextLeagueTp = this.nextLeagueImage.gameObject.AddComponent<Texture2DProxy>();
				yield return StartCoroutine(nextLeagueTp.ChangeAssetCoroutine(nextPlayerArenaLeague.assetPath, nextPlayerArenaLeague.bundleId));

                nextLeaguetext.gameObject.SetActive(true);
                nextLeagueImage.gameObject.SetActive(true);
                nextLeagueTitleText.gameObject.SetActive(true);
            }
            else
            {
                nextLeaguetext.gameObject.SetActive(false);
                nextLeagueImage.gameObject.SetActive(false);
                nextLeagueTitleText.gameObject.SetActive(false);
            }
            
            // The sprite covers the whole texture, with its pivot at the bottom-left corner.
            playerLeagueImage.sprite = Sprite.Create(lastLeagueTp.texture, new Rect(0, 0, lastLeagueTp.texture.width, lastLeagueTp.texture.height), Vector2.zero);
            
            if (nextPlayerArenaLeague != null)
            {
                this.nextLeagueImage.sprite = Sprite.Create(nextLeagueTp.texture, new Rect(0, 0, nextLeagueTp.texture.width, nextLeagueTp.texture.height), Vector2.zero);
            }
            if (leagueIncrementEvent) {
                this.currentLeagueVfx.SetActive(true);
                this.nextLeagueVfx.SetActive(true);
            }
        }

        // RESET LEAGUE ANIMATIONS
        StartCoroutine(ResetLeagueUpAndDownEffects());

    }

    /// <summary>
    /// After one second, switches off the league-up and league-down effects and restores both icons
    /// to full white at scale 1.5. This runs whether or not those effects were turned on.
    /// </summary>
    private IEnumerator ResetLeagueUpAndDownEffects() {
        yield return new WaitForSeconds(1f);
        LeagueUpVFx.SetActive(false);
        currentLeagueDownAnim.enabled = false;
        nextLeagueDownAnim.enabled = false;
        playerLeagueImage.color = new Color(1f, 1f, 1f, 1f);
        nextLeagueImage.color = new Color(1f, 1f, 1f, 1f);
        playerLeagueImage.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
        nextLeagueImage.transform.localScale = new Vector3(1.5f, 1.5f, 1f);

    }

    /// <summary>
    /// Allows 0.35 s for the hide animation. It then makes the panel invisible and non-interactive,
    /// sets HIDDEN, and clears the wait flag so HandleClick responds again.
    /// </summary>
    public IEnumerator HideCoroutine()
	{
		this.playerProfileAnimation.SetTrigger("HideTrigger");
        yield return new WaitForSeconds(0.35f);
        this.canvasGroup.alpha = 0.0f;
        this.status = PlayerProfileStatus.HIDDEN;
        this.canvasGroup.interactable = false;
        this.canvasGroup.blocksRaycasts = false;
        this.container.SetActive(false);
        waitingForAnimationDone = false;
    }
    
    public void FacebookClickHandler() {

        // Guards against a second press while a connect flow is running.
        if (isConnectingWithFb) {
            Log.Debug("Already trying to connect to FB!");
            return;
        }

        isConnectingWithFb = true;
        AudioFactory.instance.PlaySfx("SND2120");
        fbConnectCR = StartCoroutine(FacebookClickHandlerCoroutine());
    }

    /// <summary>
    /// Shows a disconnecting or connecting label according to the current login state;
    /// FacebookLogin is called in both cases.
    /// </summary>
    private IEnumerator FacebookClickHandlerCoroutine() {

        if (FB.IsLoggedIn) {
            facebookButtonText.text = AppLocalization.instance.Get("fb_disconnecting");
        }
        else {
            facebookButtonText.text = AppLocalization.instance.Get("fb_connecting");
        }

        FacebookManager.instance.FacebookLogin();

        // The assignment stores the handle so that Hide or OnApplicationFocus can stop it, and the
        // yield waits until it finishes. A logged-in result shows the sync popup with the session
        // restart callback.
        yield return fbManagerConnectCR = FacebookManager.instance.StartCoroutine(FacebookManager.instance.FacebookPostLoggingCoroutine(() => {
            if (FB.IsLoggedIn) {


                PopupManager.ShowPopup(PopupModelBuilder.SystemOkWithCallback(AppLocalization.instance.Get("fb_sync_account_title"),
                                                                                    AppLocalization.instance.Get("fb_sync_account_msge"),
                                                                                    SessionManager.instance.restartCallback, PopupSceneRegistry.InfoTestPopup));
            }
        }, false));

        // Reached only if this coroutine was not stopped; the focus path does the same cleanup
        // itself.
        ConfigureFBButtonLabel();

        isConnectingWithFb = false;
    }

    /// <summary>
    /// When logged in, the button is hidden after its label is set; when logged out, it shows the
    /// connect label.
    /// </summary>
    private void ConfigureFBButtonLabel() {
        if (FB.IsLoggedIn) {
            facebookButtonGO.SetActive(false);            
            facebookButtonText.text = AppLocalization.instance.Get("fb_disconnect");            
        }
        else {
            facebookButtonText.text = AppLocalization.instance.Get("fb_connect");
            facebookButtonGO.SetActive(true);
        }
    }

    /// <summary>
    /// Starts from the opposite alpha with the object active, then eases toward the target for a
    /// third of TRANSITION_TIME. At 60 fps, 15 × dt = 0.25 closes a quarter of the remaining gap
    /// each frame. At the end the values snap, and the object stays active only when showing.
    /// </summary>
    private IEnumerator CanvasGroupFadeLogic(CanvasGroup target, bool show)
    {
        float alpha = show ? 0.0f : 1.0f;
        target.alpha = alpha;
        target.interactable = !show;
        target.gameObject.SetActive(true);

        float alphaTarget = show ? 1.0f : 0.0f;
        float counter = WorldMapUIManager.TRANSITION_TIME / 3.0f;
        while (counter > 0.0f)
        {
            alpha = Mathf.Lerp(alpha, alphaTarget, 15.0f * Time.deltaTime);
            target.alpha = alpha;
            counter -= Time.deltaTime;

            yield return new WaitForEndOfFrame();
        }

        target.alpha = alphaTarget;
        target.interactable = show;
        target.gameObject.SetActive(show);
    }

    /// <summary>
    /// When focus returns outside the editor during a connect that has a manager coroutine, both
    /// coroutines are stopped and the post-login wait restarts through
    /// FacebookPostConnectWithTimeout.
    /// </summary>
    void OnApplicationFocus(bool focusStatus) {   
        
        if (focusStatus && !Application.isEditor) {
            Log.Debug("PlayerProfile's OnApplicationFocus! isConnectingWithFb? " + isConnectingWithFb
                + ", fbManagerConnectCR != null ?  " + (fbManagerConnectCR != null));

            if (isConnectingWithFb && fbManagerConnectCR != null) {
                if (fbConnectCR != null) {
                    StopCoroutine(fbConnectCR);
                }

                FacebookManager.instance.StopCoroutine(fbManagerConnectCR);

                StartCoroutine(FacebookPostConnectWithTimeout());
            }

        }

    }

    /// <summary>
    /// Repeats the post-login wait with true where the click path passes false. Because the click
    /// coroutine was stopped, this one refreshes the label and clears the flag.
    /// </summary>
    private IEnumerator FacebookPostConnectWithTimeout() {
        yield return fbManagerConnectCR = FacebookManager.instance.StartCoroutine(FacebookManager.instance.FacebookPostLoggingCoroutine(() => {
            if (FB.IsLoggedIn) {

                PopupManager.ShowPopup(PopupModelBuilder.SystemOkWithCallback(AppLocalization.instance.Get("fb_sync_account_title"),
                                                                                    AppLocalization.instance.Get("fb_sync_account_msge"),
                                                                                    SessionManager.instance.restartCallback, PopupSceneRegistry.InfoTestPopup));
            }
        }, true));

        ConfigureFBButtonLabel();

        isConnectingWithFb = false;
    }

    /// <summary>
    /// Keeps the blur background open while the settings popup is shown; the popup's callback
    /// allows it to close again.
    /// </summary>
    public void OnSettingsButtonTap() {
        WorldMapUIManager.instance.shouldCloseBlurBackground = false;
        AudioFactory.instance.PlaySfx("SND2151");
        PopupManager.ShowPopup(PopupModelBuilder.ShowSettingsPopUp(() => {
            WorldMapUIManager.instance.shouldCloseBlurBackground = true;
        }));
    }

}
