/*
 * Drives a leaderboard overlay that fades in over the world map, switches between user-rank,
 * top-10, friends and season-rewards sections, and fills the active section with ranking slots in
 * batches. Opening or closing runs a coroutine that tracks a four-state view state and fades the
 * background and top-bar mask. Selecting a section sends a server request whose callback sets a
 * per-section flag. DisplayLeaderboardData waits on that flag, ConfigureLeaderboardSlots points
 * shared aliases at the section's lists and node, and PoblateSlots instantiates slots. A
 * once-a-second loop then loads more batches, and a Facebook connect flow can run alongside and is
 * torn down on close.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Linq;

public class LeaderboardController : MonoBehaviour {
	/// <summary>
	/// Length in seconds of the open and close fade run by ShowHideLerp.
	/// </summary>
	private const float TRANSITIONS_DURATION = 0.5f;

	/// <summary>
	/// Moves CLOSED, EXPANDING, EXPANDED, CLOSING and back to CLOSED; the public open and close
	/// calls ignore requests while in either transitional state.
	/// </summary>
	public enum LeaderboardViewState
	{
		CLOSED,
		EXPANDING,
		EXPANDED,
		CLOSING
	}

	public CanvasGroup canvasTopBar;
	public CanvasGroup background;
	public CanvasGroup contentCanvasGroup;
	public CanvasGroup seasonRewardsCanvasGroup;
	public CanvasGroup greyBackgorund;

	public GameObject fbButtonConnect;
	public Text facebookButtonText;

	public GameObject userInputBlocker;

	public GameObject slotPrefab;
	public GameObject contentContainerGO;
	public GameObject spinnerObject;

	public GameObject top10SelectedImageGO;
	public GameObject friendsSelectedImageGO;
	public GameObject rewardsSelectedImageGO;
	public Image topBarMaskImage;

	public Transform gaugeTransform;
	public Transform userRankTransform;
	public Transform top10Transform;
	public Transform friendsTransform;
	public Transform rewardsTransform;
	public Transform top10Node;
	public Transform friendsNode;
	public Transform userRankNode;
	public Transform rewardsNode;
	public ScrollRect scrollRectObj;

	public LeaderboardRewardsTabController leaderboardRewardsTabController;
	public RectTransform RewardsLabelRecTransf;


#region Private Variables
	/// <summary>
	/// Batch size: each PoblateSlots pass creates at most this many new slots beyond the section's
	/// current last index.
	/// </summary>
	private const int MAX_SLOT_LOAD_AT_TIME = 25;

	/// <summary>
	/// _NONE means no section is selected; CloseLeaderboard sets it so the next open starts from a
	/// clean selection.
	/// </summary>
	public enum ActiveSection
	{
		_NONE,
		USERRANK,
		TOP10,
		FRIENDS,
		REWARDS
	}


	private ActiveSection activeLeaderboardSection = ActiveSection._NONE;

	// Leaderboard Data
	private List<RankingItem> rankingUserRankList = new List<RankingItem>();
	/// <summary>
	/// Raw results per section, refilled from the server payload each time that section's data is
	/// requested.
	/// </summary>
	private List<RankingItem> rankingTop10List = new List<RankingItem>();
	private List<RankingItem> rankingFriendsList = new List<RankingItem>();
	/// <summary>
	/// Alias to the active section's ranking list, set by ConfigureLeaderboardSlots and read by
	/// PoblateSlots and CheckForDataPoblateUpdates; null for REWARDS.
	/// </summary>
	private List<RankingItem> rankingItems;

	// Leaderboard Slot controllers
	private List<LeaderboardSlotController> slotUserControllersList = new List<LeaderboardSlotController>();
	/// <summary>
	/// Slot controllers already built per section; they persist across section switches and are
	/// only removed by EraseLeaderboardContent on close.
	/// </summary>
	private List<LeaderboardSlotController> slotTop10ControllersList = new List<LeaderboardSlotController>();
	private List<LeaderboardSlotController> slotFriendsControllersList = new List<LeaderboardSlotController>();
	/// <summary>
	/// Alias to the active section's controller list, so the Add in PoblateSlots lands in that
	/// section's own list.
	/// </summary>
	private List<LeaderboardSlotController> controllersItems;

	private Transform transformNode;
	/// <summary>
	/// Set true by a request callback, even when the payload is null, so DisplayLeaderboardData
	/// stops waiting; cleared on close so the next open fetches again.
	/// </summary>
	private bool top10LeaderboardData = false;
	private bool friendsLeaderboardData = false;
	private bool userRankingLeaderboardData = false;

	/// <summary>
	/// True while PoblateSlots runs; blocks new batches and makes CloseLeaderboard wait before
	/// erasing slots.
	/// </summary>
	private bool workingOnPoblateData = false;
	/// <summary>
	/// Set when a section switch starts and released when its content finishes or exits early, so
	/// taps cannot start overlapping loads.
	/// </summary>
	private bool leaderboardLoadingBlockClicks = false;
	/// <summary>
	/// Guards the Facebook button against re-entry and tells close and focus handlers that a
	/// connect coroutine may be running.
	/// </summary>
	private bool isConnectingWithFb = false;

	//User Rank section variables
	bool userSlotFocused = false;
	/// <summary>
	/// Tracks whether the signed-in user's own slot has been built and scrolled to, and its local y
	/// for that scroll.
	/// </summary>
	bool userSlotDiscovered = false;
	float userSlotYPosition = 0f;

	/// <summary>
	/// Routes reads and writes to the active section's own counter, so each section resumes where
	/// it stopped; REWARDS and _NONE read 0 and ignore writes.
	/// </summary>
	private int currentLastIndex
	{
		get
		{
			if (activeLeaderboardSection == ActiveSection.USERRANK)
				return lastIndexUserRank;
			else if (activeLeaderboardSection == ActiveSection.TOP10)
				return lastIndexTop10;
			else if (activeLeaderboardSection == ActiveSection.FRIENDS)
				return lastIndexFriends;
			else
				return 0;
		}
		set
		{
			if (activeLeaderboardSection == ActiveSection.USERRANK)
				lastIndexUserRank = value;
			else if (activeLeaderboardSection == ActiveSection.TOP10)
				lastIndexTop10 = value;
			else if (activeLeaderboardSection == ActiveSection.FRIENDS)
				lastIndexFriends = value;
		}
	}

	private int lastIndexTop10 = 0;
	private int lastIndexFriends = 0;
	private int lastIndexUserRank = 0;

	/// <summary>
	/// Row height used for slot placement and content sizing, taken from the rewards slot prefab in
	/// REWARDS and the ranking slot prefab otherwise.
	/// </summary>
	private float areaPrefabHeight {
		get {
			if (activeLeaderboardSection == ActiveSection.REWARDS)
				return ((RectTransform	)leaderboardRewardsTabController.rewardsSlotPrefab.transform).rect.height;
			else
				return ((RectTransform)slotPrefab.transform).rect.height;
		}
	}

	private RectTransform contentRectTrasnform {
		get	{
			return (RectTransform)contentContainerGO.transform;
		}
	}

	private Coroutine MoveGaugeCR;
	private Coroutine ShowHideLerpCR;
	private Coroutine PoblateSlotsCR;
	private Coroutine OpenLeaderboardCR;
	private Coroutine CloseLeaderboardCR;
	private Coroutine ConfigureLeaderboardSlotsCR;
	private Coroutine CheckForDataPoblateUpdatesCR;
	/// <summary>
	/// fbManagerConnectCR runs on the FacebookManager, so it must be stopped through that object
	/// rather than this one.
	/// </summary>
	private Coroutine fbConnectCR;
	private Coroutine fbManagerConnectCR;
	/// <summary>
	/// Remembers that opening forced the top bar's rank button visible, so closing hides it again.
	/// </summary>
	private bool wasRankButtonHiddenWhenOpeningLeaderBoard = false;

	private LeaderboardViewState _leaderboardState;

#endregion


	#region Accesors
	public LeaderboardViewState leaderboardState
	{
		get { return _leaderboardState; }
	}
	#endregion

#region Registration
	/// <summary>
	/// Registers this controller with the world map UI manager as soon as the object is created.
	/// </summary>
	public void Awake() {
		DisposableSingleton<WorldMapUIManager>.instance.LeaderboardSceneRegistration (this);
	}
	#endregion


	#region HELPERS
	/// <summary>
	/// True in every state except CLOSED, including both transitions.
	/// </summary>
	public bool IsLeaderboardActive() {
		if (_leaderboardState == LeaderboardViewState.CLOSED){
			return false;
		}
		return true;
	}

	public bool IsLeaderboardClosedOrClosing() {
		if ((leaderboardState == LeaderboardViewState.CLOSED || (leaderboardState == LeaderboardViewState.CLOSING))) {
			return true;
		}
		return false;
	}

	public bool IsLeaderboardExpanded () {
		if (leaderboardState == LeaderboardViewState.EXPANDED) {
			return true;
		}
		return false;
	}

	public bool IsLeaderboardExpandedOrExpanding() {
		if ((leaderboardState == LeaderboardViewState.EXPANDED) || (leaderboardState == LeaderboardViewState.EXPANDING)) {
			return true;
		}
		return false;
	}

	public bool IsLeaderboardClosingOrExpanding() {
		if ((leaderboardState == LeaderboardViewState.CLOSING) || (leaderboardState == LeaderboardViewState.EXPANDING)) {
			return true;
		}
		return false;
	}
	#endregion


	#region Leaderboard Open and Close Controllers
	/// <summary>
	/// Ignored mid-transition; a closing coroutine that is still waiting is stopped so it cannot
	/// erase content after this open.
	/// </summary>
	public void OpenLeaderboardFn(ActiveSection desiredSection = ActiveSection.USERRANK) {
		if (IsLeaderboardClosingOrExpanding()) {
			return;
		}

		if (CloseLeaderboardCR != null) {
			StopCoroutine(CloseLeaderboardCR);
		}

		ConfigureFBButtonLabel();
		// Only USERRANK and REWARDS are opened by the coroutine; other values open no section
		// there.
		OpenLeaderboardCR = StartCoroutine(OpenLeaderboard(desiredSection));
	}

	/// <summary>
	/// Ignored mid-transition; any pending open coroutine and Facebook connect are stopped before
	/// the fade-out starts.
	/// </summary>
	public void CloseLeaderboardFn() {
		if (IsLeaderboardClosingOrExpanding()) {
			return;
		}

		// If running on the editor and connecting with Facebook... impossible to hide.
		if(isConnectingWithFb && Application.isEditor){
			#pragma warning disable
			Log.Debug("Trying to Hide when still connecting to facebook!");
			return;
		}

		if (OpenLeaderboardCR != null) {
			StopCoroutine(OpenLeaderboardCR);
		}

		if (isConnectingWithFb) {
			if (fbConnectCR != null){
				StopCoroutine(fbConnectCR);
			}
			if (fbManagerConnectCR != null){
				// The manager-side coroutine may have started a login, so stopping it is followed
				// by a logout to leave no half-finished session.
				Singleton<FacebookManager>.instance.StopCoroutine(fbManagerConnectCR);
				FB.Logout();
			}
			isConnectingWithFb = false;
			ConfigureFBButtonLabel();
		}

		CloseLeaderboardCR = StartCoroutine(CloseLeaderboard());
	}

	private IEnumerator OpenLeaderboard (ActiveSection desiredSection) {

		if (!DisposableSingleton<TopBarController>.instance.userRank.activeSelf) {
			wasRankButtonHiddenWhenOpeningLeaderBoard = true;
			DisposableSingleton<TopBarController>.instance.ShowUserRankButton (true);
		}

		// The blocker stays on for the whole time the board is open and is only switched off at
		// the end of CloseLeaderboard.
		userInputBlocker.SetActive (true);

		// A fade still running from a previous close is stopped so two lerps never write the
		// alphas at once.
		if (ShowHideLerpCR != null) {
			StopCoroutine (ShowHideLerpCR);
		}

		_leaderboardState = LeaderboardViewState.EXPANDING;
		if(desiredSection == ActiveSection.USERRANK) {
			OpenUserRankLeaderboard();
		}
		else if(desiredSection == ActiveSection.REWARDS) {
			OpenRewardsSection();
		}

		ShowHideLerpCR = StartCoroutine (ShowHideLerp(true));
		yield return ShowHideLerpCR;
		// Inputs are enabled only after the fade completes, then the state becomes EXPANDED.
		ActiveLeaderboardInputs (true);
		_leaderboardState = LeaderboardViewState.EXPANDED;
	}

	private IEnumerator CloseLeaderboard () {

		if (wasRankButtonHiddenWhenOpeningLeaderBoard) {
			wasRankButtonHiddenWhenOpeningLeaderBoard = false;
			DisposableSingleton<TopBarController>.instance.HideUserRankButton ();			
		}

		if (ShowHideLerpCR != null) {
			StopCoroutine (ShowHideLerpCR);
		}
		// Background loaders are stopped first so no new batch starts during the fade-out.
		if (ConfigureLeaderboardSlotsCR != null) {
			StopCoroutine (ConfigureLeaderboardSlotsCR);
		}
		if (CheckForDataPoblateUpdatesCR != null) {
			StopCoroutine (CheckForDataPoblateUpdatesCR);
		}

		// PoblateSlots is not stopped here; the loop waits for its current pass to end so slots
		// are not destroyed while being built.
		while (workingOnPoblateData) {
			yield return null;
		}

		_leaderboardState = LeaderboardViewState.CLOSING;
		ActiveLeaderboardInputs (false);

		ShowHideLerpCR = StartCoroutine (ShowHideLerp(false));
		yield return ShowHideLerpCR;


		// Cleared so reopening requests fresh data instead of reusing the old lists.
		top10LeaderboardData = false;
		friendsLeaderboardData = false;
		userRankingLeaderboardData = false;

		_leaderboardState = LeaderboardViewState.CLOSED;
		activeLeaderboardSection = ActiveSection._NONE;

		// Erasing happens after the fade so the content stays visible while it fades out.
		EraseLeaderboardContent ();


		userInputBlocker.SetActive (false);
	}

	/// <summary>
	/// Fades background and grey overlay alpha and the top-bar mask fill toward 1 or 0 over
	/// TRANSITIONS_DURATION.
	/// </summary>
	IEnumerator ShowHideLerp (bool show)
	{
		topBarMaskImage.gameObject.SetActive (true);
		float currentTime = 0;
		// Starting from the current alpha lets a reversed fade continue from where it stopped;
		// from 0.4 to 1, at 0.25 s t is 0.5 and alpha is 0.7.
		float initValue = background.alpha;
		float finalValue = show ? 1 : 0;

		// The loop runs until time passes the duration, and Mathf.Lerp clamps t at 1, so the last
		// frame lands on the final value.
		while (currentTime <= TRANSITIONS_DURATION) {
			currentTime += Time.deltaTime;
			background.alpha = Mathf.Lerp (initValue, finalValue, currentTime / TRANSITIONS_DURATION);
			greyBackgorund.alpha = Mathf.Lerp (initValue, finalValue, currentTime / TRANSITIONS_DURATION);
			topBarMaskImage.fillAmount = Mathf.Lerp (initValue, finalValue, currentTime / TRANSITIONS_DURATION);
			yield return null;
		}

		background.alpha = finalValue;
		topBarMaskImage.fillAmount = finalValue;
		// The mask object stays active only when showing.
		topBarMaskImage.gameObject.SetActive (show);

		yield return null;
	}
	#endregion

	#region Data Request
	// Apply a new endpoint petition passing a callback that will be called when the server responds.
	private void RequestUserRankLeaderboardData() {
		// Skips the request while the flag says data is already loaded; the flag is only reset on
		// close.
		if (userRankingLeaderboardData == false) {
			Singleton<SessionManager>.instance.RankingGetMyRanking(response => {
				if (response.payload != null) {
					Log.Debug("rankingUserRankList " + response.payload.Length);
					rankingUserRankList.Clear();
					rankingUserRankList.AddRange(response.payload);
				}

				userRankingLeaderboardData = true;
				});
		}
	}

	private void RequestTop10LeaderboardData() {
		if (top10LeaderboardData == false) {
			Singleton<SessionManager>.instance.RankingGetTop10Ranking(response => {
				if (response.payload != null) {
					Log.Debug("rankingTop10List " + response.payload.Length);
					rankingTop10List.Clear();
					rankingTop10List.AddRange(response.payload);
				}

				top10LeaderboardData = true;
				});
		}
	}

	private void RequestFriendsLeaderboardData() {
		// Without a Facebook login no request is sent; the flag is set only when the popup's OK is
		// pressed, so the spinner stays until then.
		if (!FB.IsLoggedIn) {
			Log.Debug ("User is not logged into facebook ");
			PopupManager.ShowPopup (
				PopupModelBuilder.OkWithCallback (
					Singleton<AppLocalization>.instance.Get ("leaderboard_friends_popup_title"),
					Singleton<AppLocalization>.instance.Get ("leaderboard_friends_popup"),
					() => {
						friendsLeaderboardData = true;
					}, PopupSceneRegistry.InfoTestPopup));
		} else {
			if (friendsLeaderboardData == false) {
                Singleton<SessionManager>.instance.RankingGetFacebookFriendsRanking(response => {
                    if (response.payload != null) {
                        Log.Debug("rankingFriendsList " + response.payload.Length);
                        rankingFriendsList.Clear();
						rankingFriendsList.AddRange(response.payload);
					}

					friendsLeaderboardData = true;
                    });
			}
		}
	}
	#endregion

	#region Leaderboard Navigation Controllers + Events listeners

	/// <summary>
	/// Toggles both interactivity and raycast blocking on the top bar and background together.
	/// </summary>
	private void ActiveLeaderboardInputs(bool active) {
		canvasTopBar.interactable = active;
		canvasTopBar.blocksRaycasts = active;
		background.blocksRaycasts = active;
		background.interactable = active;
	}

	//User Rank
	public void OpenUserRankLeaderboard() {
		// Same pattern as the other section openers: ignore the current section or a load in
		// progress, lock clicks, mark the section, request data, then display.
		if (activeLeaderboardSection == ActiveSection.USERRANK || leaderboardLoadingBlockClicks) {
			return;
		}

		leaderboardLoadingBlockClicks = true;
		activeLeaderboardSection = ActiveSection.USERRANK;
		UpdateActiveSectionBackground ();

		RequestUserRankLeaderboardData();
		StartCoroutine (DisplayLeaderboardData ());
	}

	// Top 10 Leaderboard click
	public void OpenTop10Leaderboard() {
		if (!leaderboardLoadingBlockClicks && activeLeaderboardSection != ActiveSection.TOP10) {
			Singleton<AudioFactory>.instance.PlaySfx ("SND2201");
			leaderboardLoadingBlockClicks = true;

			activeLeaderboardSection = ActiveSection.TOP10;
			UpdateActiveSectionBackground ();

			RequestTop10LeaderboardData();
			StartCoroutine (DisplayLeaderboardData ());
		}
	}

	// Friends Leaderboard click
	public void OpenFriendsLeaderboard() {
		if (!leaderboardLoadingBlockClicks && activeLeaderboardSection != ActiveSection.FRIENDS){
			Singleton<AudioFactory>.instance.PlaySfx ("SND2201");
			leaderboardLoadingBlockClicks = true;

			activeLeaderboardSection = ActiveSection.FRIENDS;
			UpdateActiveSectionBackground ();

			RequestFriendsLeaderboardData();
			StartCoroutine (DisplayLeaderboardData ());			
		}
	}

	//Rewards
	public void OpenRewardsSection() {
		if (activeLeaderboardSection == ActiveSection.REWARDS || leaderboardLoadingBlockClicks) {
			return;
		}

		Singleton<AudioFactory>.instance.PlaySfx ("SND2201");
		leaderboardLoadingBlockClicks = true;
		activeLeaderboardSection = ActiveSection.REWARDS;
		UpdateActiveSectionBackground ();

		StartCoroutine (DisplayLeaderboardData ());
	}

	// Poblate and configure slots
	private IEnumerator DisplayLeaderboardData() {
		// A stopped PoblateSlots cannot clear its own busy flag, so it is cleared here or
		// CheckForDataPoblateUpdates would never load again.
		if (PoblateSlotsCR != null) {
			StopCoroutine (PoblateSlotsCR);
			workingOnPoblateData = false;
		}
		if (CheckForDataPoblateUpdatesCR != null) {
			StopCoroutine (CheckForDataPoblateUpdatesCR);
		}
		if (ConfigureLeaderboardSlotsCR != null) {
			StopCoroutine (ConfigureLeaderboardSlotsCR);
		}

		spinnerObject.SetActive (true);

		// Hides every section node and resets the scroll before the new section is shown.
		ResetLeaderboardContent ();
		UpdateGaugePosition ();

		// Polls each frame until the active section's request callback has run; REWARDS passes at
		// once.
		while (!specificLeaderboardDataReceived (activeLeaderboardSection)) {
			yield return null;
		}

		ConfigureLeaderboardSlotsCR = StartCoroutine (ConfigureLeaderboardSlots ());
		yield return null;
	}


	// Gauge
	private void UpdateGaugePosition () {
		if (MoveGaugeCR != null) {
			StopCoroutine (MoveGaugeCR);
		}
		MoveGaugeCR = StartCoroutine (MoveGauge ());

	}

	/// <summary>
	/// Slides the gauge horizontally under the selected tab over 0.5 s, keeping its y; _NONE falls
	/// back to the user-rank tab.
	/// </summary>
	private IEnumerator MoveGauge () {
		Transform targetTransform = userRankTransform;
		if(activeLeaderboardSection == ActiveSection.USERRANK)
			targetTransform = userRankTransform;
		else if(activeLeaderboardSection == ActiveSection.TOP10)
			targetTransform = top10Transform;
		else if(activeLeaderboardSection == ActiveSection.FRIENDS)
			targetTransform = friendsTransform;
		else if(activeLeaderboardSection == ActiveSection.REWARDS)
			targetTransform = rewardsTransform;

		float currentTime = 0f;
		const float totalTime = 0.5f;
		Vector2 currentGaugePosition = gaugeTransform.position;
		Vector2 targetGaugePosition = new Vector2(targetTransform.position.x, currentGaugePosition.y);

		while (currentTime <= totalTime) {
			currentTime += Time.deltaTime;
			gaugeTransform.position = Vector2.Lerp(currentGaugePosition, targetGaugePosition, currentTime / totalTime);
			yield return null;
		}
		yield return null;
	}

	/// <summary>
	/// USERRANK has no highlight image, so selecting it turns all three off.
	/// </summary>
	private void UpdateActiveSectionBackground () {
		top10SelectedImageGO.SetActive (activeLeaderboardSection == ActiveSection.TOP10);
		friendsSelectedImageGO.SetActive (activeLeaderboardSection == ActiveSection.FRIENDS);
		rewardsSelectedImageGO.SetActive (activeLeaderboardSection == ActiveSection.REWARDS);
	}

	/// <summary>
	/// Points rankingItems, controllersItems and transformNode at the active section's data before
	/// any batch is built.
	/// </summary>
	private IEnumerator ConfigureLeaderboardSlots() {
		if(activeLeaderboardSection == ActiveSection.USERRANK) {
			rankingItems = rankingUserRankList;
			controllersItems = slotUserControllersList;
			transformNode = userRankNode;
		} else if (activeLeaderboardSection == ActiveSection.TOP10) {
			rankingItems = rankingTop10List;
			controllersItems = slotTop10ControllersList;
			transformNode = top10Node;
		} else if (activeLeaderboardSection == ActiveSection.FRIENDS) {
			rankingItems = rankingFriendsList;
			controllersItems = slotFriendsControllersList;
			transformNode = friendsNode;

			// Friends without a login shows the connect button with scrolling disabled and
			// releases the click lock without building slots.
			if (!FB.IsLoggedIn) {
				transformNode.gameObject.SetActive(true);
				spinnerObject.SetActive(false);
				fbButtonConnect.SetActive(true);
				scrollRectObj.enabled = false;
				scrollRectObj.verticalNormalizedPosition = 1f;
				contentCanvasGroup.alpha = 1f;
				leaderboardLoadingBlockClicks = false;
				yield break;
			}
		} else if (activeLeaderboardSection == ActiveSection.REWARDS) {
			rankingItems = null;
			controllersItems = null;
			transformNode = rewardsNode;
		}

		// Reached for _NONE, where no alias was assigned; the click lock is released so the user
		// can pick another section.
		if(rankingItems == null && activeLeaderboardSection != ActiveSection.REWARDS) {
			Log.Error("Error: rankingItems not defined !");
			leaderboardLoadingBlockClicks = false;
			yield break;
		}

		scrollRectObj.enabled = true;
		transformNode.gameObject.SetActive (true);

		#pragma warning disable
		Log.Debug("activeLeaderboardSection : " + activeLeaderboardSection);

		if (PoblateSlotsCR != null){
			StopCoroutine( PoblateSlotsCR);
		}
		PoblateSlotsCR = StartCoroutine(PoblateSlots());
		// The spinner and content fade-in wait for the first batch to finish.
		yield return PoblateSlotsCR;

		spinnerObject.SetActive(false);
		contentCanvasGroup.alpha = 1f;

		if (CheckForDataPoblateUpdatesCR != null) {
			StopCoroutine (CheckForDataPoblateUpdatesCR);
			CheckForDataPoblateUpdatesCR = null;
		}
		CheckForDataPoblateUpdatesCR = StartCoroutine (CheckForDataPoblateUpdates ());
	}

	/// <summary>
	/// Every second, loads another batch when the view is scrolled near the bottom, within 0.1 of
	/// it, or while the user's slot has not yet been focused. Batches therefore keep coming until
	/// the user's row appears or the list runs out.
	/// </summary>
	private IEnumerator CheckForDataPoblateUpdates() {
		while (true) {
			if(scrollRectObj.verticalNormalizedPosition <= 0.1f || !userSlotFocused) {
				if (workingOnPoblateData == false && rankingItems != null && currentLastIndex < rankingItems.Count) {
					if(PoblateSlotsCR != null){
						StopCoroutine( PoblateSlotsCR);
					}
					PoblateSlotsCR = StartCoroutine(PoblateSlots());
					yield return PoblateSlotsCR;
				}
			}
			yield return new WaitForSeconds(1f);
		}
	}

	/// <summary>
	/// Builds the next batch of slots for the active section, or configures the rewards tab
	/// instead, then releases the busy flag and click lock.
	/// </summary>
	private IEnumerator PoblateSlots() {
		workingOnPoblateData = true;

		if (activeLeaderboardSection == ActiveSection.REWARDS) {
			// With no current week the rewards tab cannot be configured, so flags are released and
			// nothing is shown.
			if(DisposableSingleton<ArenaSeasonManager>.instance.currentWeek == null) {
				Log.Warning("ArenaSeasonManager.instance.currentWeek is not defined ! ");
				leaderboardLoadingBlockClicks = false;
				workingOnPoblateData = false;
				yield break;
			}

			string weekId = DisposableSingleton<ArenaSeasonManager>.instance.currentWeek.weekId;
			ArenaWeeklyRewardDM awr;
			if (ClientDataModel.current.arenaWeeklyRewardsDM.TryGetValue(weekId, out awr)) {
				yield return StartCoroutine(leaderboardRewardsTabController.Configure(awr));
			}

			// Content height comes from the rewards tab's slot count plus the rewards label
			// height.
			SetAreaContainerHeight(leaderboardRewardsTabController.RewardsSlotAmount());
			seasonRewardsCanvasGroup.alpha = 1f;
			leaderboardLoadingBlockClicks = false;
			workingOnPoblateData = false;
			yield break;
		}


		// Upper bound of this batch, the smaller of last index plus 25 and the list size: with 60
		// items it is 25, then 50, then 60.
		int newSlotAmount = MAX_SLOT_LOAD_AT_TIME + currentLastIndex < rankingItems.Count ? MAX_SLOT_LOAD_AT_TIME + currentLastIndex : rankingItems.Count;

		// The content is sized for the whole range up front so the scroll extent covers every row
		// built so far.
		SetAreaContainerHeight(newSlotAmount);

		int i = currentLastIndex;
		while(i < newSlotAmount) {
			// Check the existance of a slot for the current index
			if(i < controllersItems.Count && controllersItems[i] != null) {
			} else {
				GameObject go = GameObject.Instantiate(slotPrefab);
				go.transform.SetParent(transformNode);
				go.name = "Slot_" + i;
				// Rows stack downward from the top, centered in their band: with height 100, index
				// 3 sits at y -350.
				Vector3 lPos = new Vector3(
					0f,
					- i * areaPrefabHeight - (areaPrefabHeight / 2f),
					0
				);
				go.transform.localScale        = Vector3.one;
				go.transform.localPosition	   = lPos;

				LeaderboardSlotController slotController = go.GetComponent<LeaderboardSlotController>();

				// The row is the signed-in user's when its userId equals the profile id as a
				// string.
				bool usersSlot = rankingItems[i].userId.Equals(Singleton<UserProfileManager>.instance.userProfile.basicUserData._id.ToString());

				// SetData is deferred until the new slot's controller reports active and enabled.
				while(slotController.isActiveAndEnabled == false) {
					yield return null;
				}

				slotController.SetData(rankingItems[i], usersSlot);

				if (usersSlot) {
					userSlotYPosition = go.transform.localPosition.y;
					userSlotDiscovered = true;
				}

				controllersItems.Add(slotController);

				// The section's counter advances only for newly created rows, so the next pass
				// starts after them.
				currentLastIndex++;
			}
			yield return null;
			i++;
		}


		if (userSlotDiscovered && !userSlotFocused ) {
			// scrollbar goes from bottom to top
			float oldYPos = 1;
			float newYPos = 1f - ((-1f * userSlotYPosition - (areaPrefabHeight / 2f)) / ((RectTransform)contentContainerGO.transform).sizeDelta.y);

			float currentTime = 0f;
			const float transitionDuration = 0.25f;

			while(currentTime <= transitionDuration) {
				scrollRectObj.verticalNormalizedPosition = Mathf.Lerp(oldYPos, newYPos, currentTime / transitionDuration);
				yield return null;
				currentTime += Time.deltaTime;
			}

			// Set once, so later batches do not scroll back to the user's row, and the periodic
			// loader switches to loading only near the bottom.
			userSlotFocused = true;
		}

		workingOnPoblateData = false;
		leaderboardLoadingBlockClicks = false;
	}
	#endregion

	#region Leaderboard data management
	/// <summary>
	/// Resets scroll and user-slot tracking but keeps built slots and per-section indexes.
	/// </summary>
	private void ResetLeaderboardContent () {
		HideContentNodes ();

		contentContainerGO.transform.localPosition = Vector2.zero;
		scrollRectObj.verticalNormalizedPosition = 1f;

		userSlotDiscovered = false;
		userSlotFocused = false;
		userSlotYPosition = 0f;
	}

	private void HideContentNodes () {
		contentCanvasGroup.alpha = 0f;
		seasonRewardsCanvasGroup.alpha = 0f;
		top10Node.gameObject.SetActive (false);
		userRankNode.gameObject.SetActive (false);
		friendsNode.gameObject.SetActive (false);
		leaderboardRewardsTabController.Hide();
		rewardsNode.gameObject.SetActive (false);

		if(fbButtonConnect != null)	{
			fbButtonConnect.SetActive(false);
		}
	}

	/// <summary>
	/// Removes every slot controller and node child, and resets all three indexes so the next open
	/// builds from row 0.
	/// </summary>
	private void EraseLeaderboardContent () {
		for(int i = 0; i < slotFriendsControllersList.Count; i ++) {
			slotFriendsControllersList[i].RemoveSlot();
		}
		slotFriendsControllersList.Clear();

		for(int i = 0; i < slotTop10ControllersList.Count; i ++) {
			slotTop10ControllersList[i].RemoveSlot();
		}
		slotTop10ControllersList.Clear();

		for(int i = 0; i < slotUserControllersList.Count; i ++) {
			slotUserControllersList[i].RemoveSlot();
		}
		slotUserControllersList.Clear();

		leaderboardRewardsTabController.RemoveElements();
		top10Node.DestroyChildren();
		userRankNode.DestroyChildren();
		// The friends node's children are destroyed only while logged in to Facebook.
		if(FB.IsLoggedIn) {
			friendsNode.DestroyChildren();
		}

		lastIndexTop10 = 0;
		lastIndexFriends = 0;
		lastIndexUserRank = 0;
	}

	/// <summary>
	/// Sets content height to rows times row height, plus the rewards label in REWARDS: 25 rows of
	/// 100 give 2500.
	/// </summary>
	private void SetAreaContainerHeight(int elementsCounter) {
		float rewardsLabelHeight = activeLeaderboardSection == ActiveSection.REWARDS ? RewardsLabelRecTransf.sizeDelta.y : 0;
		contentRectTrasnform.sizeDelta = new Vector2(contentRectTrasnform.sizeDelta.x, elementsCounter * areaPrefabHeight + rewardsLabelHeight);
	}

	/// <summary>
	/// REWARDS needs no server data and always reports ready; _NONE never does.
	/// </summary>
	private bool specificLeaderboardDataReceived(ActiveSection requestedSection) {
		if(requestedSection == ActiveSection.USERRANK) {
			return userRankingLeaderboardData;
		}	else if(requestedSection == ActiveSection.FRIENDS) {
			return friendsLeaderboardData;
		} else if(requestedSection == ActiveSection.TOP10) {
			return top10LeaderboardData;
		} else if(requestedSection == ActiveSection.REWARDS) {
			return true;
		}
		return false;
	}
	#endregion

	#region Leaderboard - Facebook Connect
	/// <summary>
	/// Plays a sound and starts the connect coroutine unless one is already running.
	/// </summary>
	public void FbButtonHandler() {
		if (isConnectingWithFb) {
			return;
		}

		isConnectingWithFb = true;
		Singleton<AudioFactory>.instance.PlaySfx("SND2120");
		fbConnectCR = StartCoroutine(FacebookClickHandlerCoroutine());
	}

	/// <summary>
	/// Shows a progress label, starts the login and waits on the post-login routine run by the
	/// FacebookManager. On success a popup offers the session restart callback, then the label
	/// reflects the final login state.
	/// </summary>
	private IEnumerator FacebookClickHandlerCoroutine() {
		if (FB.IsLoggedIn) {
			facebookButtonText.text = Singleton<AppLocalization>.instance.Get ("fb_disconnecting");
		} else {
			facebookButtonText.text = Singleton<AppLocalization>.instance.Get ("fb_connecting");
		}

		Singleton<FacebookManager>.instance.FacebookLogin();
		yield return fbManagerConnectCR = Singleton<FacebookManager>.instance.StartCoroutine(Singleton<FacebookManager>.instance.FacebookPostLoggingCoroutine(() => {
			if(FB.IsLoggedIn){
				PopupManager.ShowPopup(PopupModelBuilder.SystemOkWithCallback(
					Singleton<AppLocalization>.instance.Get("fb_sync_account_title"), Singleton<AppLocalization>.instance.Get("fb_sync_account_msge"),
					Singleton<SessionManager>.instance.restartCallback, PopupSceneRegistry.InfoTestPopup));
			}
		}, false));

		ConfigureFBButtonLabel();
		isConnectingWithFb = false;
	}

	private void ConfigureFBButtonLabel () {
		if (FB.IsLoggedIn) {
			facebookButtonText.text = Singleton<AppLocalization>.instance.Get ("fb_disconnect");
		} else {
			facebookButtonText.text = Singleton<AppLocalization>.instance.Get ("fb_connect");
		}
	}

	/// <summary>
	/// On regaining focus outside the editor during a connect, both connect coroutines are stopped
	/// and the post-login routine is restarted by FacebookPostConnectWithTimeout.
	/// </summary>
	private void OnApplicationFocus(bool focusStatus) {
		if (focusStatus && !Application.isEditor) {
			#pragma warning disable
			Log.Debug("PlayerProfile's OnApplicationFocus! isConnectingWithFb? " + isConnectingWithFb + ", fbManagerConnectCR != null ?  " + (fbManagerConnectCR != null));
			if (isConnectingWithFb) {
				if(fbManagerConnectCR != null){
					if (fbConnectCR != null){
						StopCoroutine(fbConnectCR);
					}

					Singleton<FacebookManager>.instance.StopCoroutine(fbManagerConnectCR);
					StartCoroutine(FacebookPostConnectWithTimeout());
				}
			}
		}
	}

	/// <summary>
	/// Same post-login flow as the click handler, but passes true as the routine's last argument,
	/// then restores the label and clears the connecting flag.
	/// </summary>
	private IEnumerator FacebookPostConnectWithTimeout () {
		#pragma warning disable
		yield return fbManagerConnectCR = Singleton<FacebookManager>.instance.StartCoroutine(Singleton<FacebookManager>.instance.FacebookPostLoggingCoroutine(() => {
			if(FB.IsLoggedIn){
				PopupManager.ShowPopup(PopupModelBuilder.SystemOkWithCallback(
					Singleton<AppLocalization>.instance.Get("fb_sync_account_title"), Singleton<AppLocalization>.instance.Get("fb_sync_account_msge"),
					Singleton<SessionManager>.instance.restartCallback, PopupSceneRegistry.InfoTestPopup));
			}
		}, true));

		ConfigureFBButtonLabel();
		isConnectingWithFb = false;
	}
	#endregion
}
