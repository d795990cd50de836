/*
 * Drives the player's energy meter. After the minigame boots, Start loads the initial cap, its
 * divider sprites and the tweens. Update then refills energy over time through the
 * currentResourceAmount setter, and redraws the fill, the text and the upgrade icon. The setter
 * clamps at the cap, tracks whole units gained, and starts a flash whenever energy drops.
 * UpgradeResourceCap checks the state and the cost, resets the meter and runs FlashDividerOverlay.
 * That coroutine swaps in the next cap, which updates the cost text and sends analytics. Override
 * powers pushed through ActiveOverridePower speed up the refill until they are removed.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Holoville.HOTween;
using System.Collections.Generic;
using Holoville.HOTween.Plugins;

public class ResourceButtonController : MonoBehaviour {
	/// <summary>
	/// Holds the active production boosts, keyed by the index handle that ActiveOverridePower
	/// returns. Start sets its sort order to ascending by value.
	/// </summary>
	private SortedGenericStackManager<float> energyProductionIncreaseManager = new SortedGenericStackManager<float>();
	public GameObject continuousCharge;
	public GameObject solidCharge;
	public GameObject resourceText;
	public GameObject resourceUpgradeCapIcon;
	public GameObject lifeDivider;
	public GameObject upgradeCostText;
	public GameObject backEnd;
	public GameObject batteryIcon;
	public GameObject lifeDividerOverlay;
	public GameObject particlesContainer;

	private Image continuousChargeImage;
	private Image lifeDividerOverlayImage;
	protected float currentEnergyProductionIncrease;
	protected bool upgrading;
	protected bool setted;
	protected float currentResourcesUnits; //Back end variable, this serves for showing all resources as integers
	protected Tweener invalidTweener;
	protected ResourceCapDM _resourceCapDM;
	protected float _currentResourceAmount;
	/// <summary>
	/// These three maps are keyed by cap and cover caps 2 through 10 only. Any other cap throws
	/// KeyNotFoundException when the sprites are loaded.
	/// </summary>
	protected static Dictionary<int, string> lifeDividerMap;
	protected static Dictionary<int, string> lifeDividerGlowMap;
	protected static Dictionary<int, string> batteryAssetMap;
	public Sequence pulsateSequence;
	public Sequence batteryIconScaleSequence;

	static ResourceButtonController(){
		lifeDividerMap = new Dictionary<int, string>(); 
		lifeDividerMap.Add (2, "life_divider_2x");
		lifeDividerMap.Add (3, "life_divider_3x");
		lifeDividerMap.Add (4, "life_divider_4x");
		lifeDividerMap.Add (5, "life_divider_5x");
		lifeDividerMap.Add (6, "life_divider_6x");
		lifeDividerMap.Add (7, "life_divider_7x");
		lifeDividerMap.Add (8, "life_divider_8x");
		lifeDividerMap.Add (9, "life_divider_9x");
		lifeDividerMap.Add (10, "life_divider_10x");

		lifeDividerGlowMap = new Dictionary<int, string>(); 
		lifeDividerGlowMap.Add (2, "life_divider_glow_2x");
		lifeDividerGlowMap.Add (3, "life_divider_glow_3x");
		lifeDividerGlowMap.Add (4, "life_divider_glow_4x");
		lifeDividerGlowMap.Add (5, "life_divider_glow_5x");
		lifeDividerGlowMap.Add (6, "life_divider_glow_6x");
		lifeDividerGlowMap.Add (7, "life_divider_glow_7x");
		lifeDividerGlowMap.Add (8, "life_divider_glow_8x");
		lifeDividerGlowMap.Add (9, "life_divider_glow_9x");
		lifeDividerGlowMap.Add (10, "life_divider_glow_10x");

		// Several caps share one battery sprite, so caps 2 and 3 show the same icon and 6 to 8
		// share another.
		batteryAssetMap = new Dictionary<int, string>(); 
		batteryAssetMap.Add (2, "btn_life_production_upgrade_000");
		batteryAssetMap.Add (3, "btn_life_production_upgrade_000");
		batteryAssetMap.Add (4, "btn_life_production_upgrade_001");
		batteryAssetMap.Add (5, "btn_life_production_upgrade_001");
		batteryAssetMap.Add (6, "btn_life_production_upgrade_002");
		batteryAssetMap.Add (7, "btn_life_production_upgrade_002");
		batteryAssetMap.Add (8, "btn_life_production_upgrade_002");
		batteryAssetMap.Add (9, "btn_life_production_upgrade_003");
		batteryAssetMap.Add (10, "btn_life_production_upgrade_003");
	}

	public virtual ResourceCapDM resourceCapDM{
		get { 
			return _resourceCapDM;
		}
		set {
			_resourceCapDM = value;
			// A cost of 0 or less shows the localized "max" text in place of a number.
			upgradeCostText.GetComponent<Text>().text = _resourceCapDM.costForNextLevel > 0 ? ""+_resourceCapDM.costForNextLevel : Singleton<AppLocalization>.instance.Get("max");
			DisposableSingleton<MinigameManager>.instance.minigameReportGatherer.countPlayerEnergy = _resourceCapDM.cap;

			// setted stays false until Start finishes, so the first assignment in Start sends no
			// analytics, and only later cap upgrades do.
			if(setted){
				AnalyticsImproveEnergy();
			}
		}
	}

	public virtual float currentResourceAmount {
		get { 
			return _currentResourceAmount; 
		}

		set {
			if (value >= resourceCapDM.cap) 
			{
				// The effects play only when energy crosses from below the cap to the cap. Refills
				// that stay at the cap do not replay them.
				if (_currentResourceAmount < resourceCapDM.cap) 
				{ 
					//This only plays once
					pulsateSequence.Play ();
					Singleton<AudioFactory>.instance.PlaySfx ("SND1111");
					Singleton<TutorialManager>.instance.ShowTutorialMessageAndHighlight("TE00005",transform.position, true, UpgradeResourceCap);
				}

				// Energy never goes above the cap.
				_currentResourceAmount = resourceCapDM.cap;

			} 
			else 
			{
				if( pulsateSequence != null ){
					pulsateSequence.GoTo (0);
					pulsateSequence.Pause ();
				}

				if (_currentResourceAmount > value) //Resourse spent
				{
					// Only whole units count as spent. Going from 5.7 to 2.7 spends 3 units, and
					// FlashSpentEnergy then flashes 3 segments.
					float segmentsSpent = (float)System.Math.Floor (_currentResourceAmount - value);
					currentResourcesUnits -= segmentsSpent;
					_currentResourceAmount = value;
					StartCoroutine ( FlashSpentEnergy(segmentsSpent, value) );
				} 
				else 
				{
					// With 2 units counted, a previous amount of 3.2 is more than one unit ahead.
					// The count moves to 3 and the charge sound plays.
					if (_currentResourceAmount - currentResourcesUnits > 1) //Resource gained, only update back end variable when resource is fully charged, but reverse animation
					{
						currentResourcesUnits = (float)System.Math.Floor(_currentResourceAmount);
						Singleton<AudioFactory>.instance.PlaySfx ("SND1109");
					}

					_currentResourceAmount = value;
				}
			}
		}
	}

	public virtual void InitResourceAmount() {
		_currentResourceAmount = 0;
		currentResourcesUnits = 0;
	}

	public virtual IEnumerator FlashSpentEnergy(float segmentsSpent, float value)
	{
		
		Log.Debug(string.Format("spending {0} segments", segmentsSpent));
		// With a cap of 5, each segment is 72°. A remaining value of 2.7 gives a rotation of 2 ×
		// 72 = 144°.
		float anglePerSegment = 360f / resourceCapDM.cap;
		float neededRotation = (float)System.Math.Floor(value) * anglePerSegment;

		// The fill covers the spent segments, so 3 of 5 gives 0.6. The fill blinks four times,
		// 0.05 s apart.
		continuousChargeImage.fillAmount = segmentsSpent/resourceCapDM.cap;
		continuousCharge.transform.Rotate(new Vector3(0, 0, -neededRotation));

		continuousChargeImage.fillAmount = segmentsSpent/resourceCapDM.cap;
		yield return new WaitForSeconds(.05f);

		continuousChargeImage.fillAmount = 0f;
		yield return new WaitForSeconds(.05f);

		continuousChargeImage.fillAmount = segmentsSpent/resourceCapDM.cap;
		yield return new WaitForSeconds(.05f);

		continuousChargeImage.fillAmount = 0f;
		yield return new WaitForSeconds(.05f);

		continuousChargeImage.fillAmount = segmentsSpent/resourceCapDM.cap;
		yield return new WaitForSeconds(.05f);

		continuousChargeImage.fillAmount = 0f;
		yield return new WaitForSeconds(.05f);

		continuousChargeImage.fillAmount = segmentsSpent/resourceCapDM.cap;
		yield return new WaitForSeconds(.05f);

		continuousChargeImage.fillAmount = 0f;

		// Undoes the earlier rotation so the ring is back at its starting angle for the next flash
		// or sweep.
		continuousCharge.transform.Rotate(new Vector3(0, 0, neededRotation));
	}

	public virtual IEnumerator Start() 
	{
		// Waits until the manager has finished booting (DONE); the singletons used below need that
		// state.
		while (DisposableSingleton<MinigameManager>.instance.bootStatus < MinigameManager.MinigameBootStatus.DONE) 
		{
			yield return null;
		}

		// Sorts ascending by value, returning 1, -1 or 0.
		energyProductionIncreaseManager.sortMethod = (a,b) => {
			return a.value > b.value ? 1 : (a.value < b.value ? -1 : 0);
		};
		resourceCapDM = Singleton<UserProfileManager>.instance.GetCurrentTower().initialResourceCap;
		lifeDividerOverlayImage = lifeDividerOverlay.GetComponent<Image> ();
		continuousChargeImage = continuousCharge.GetComponent<Image> ();
		lifeDivider.GetComponent<Image> ().sprite = Resources.Load<Sprite>("UI/Battle/"+lifeDividerMap[resourceCapDM.cap]);
		lifeDividerOverlayImage.sprite = Resources.Load<Sprite>("UI/Battle/ProductionUpgrade/"+lifeDividerGlowMap[resourceCapDM.cap]);
		// InitResourceAmount writes the backing fields directly, so the setter's sounds and
		// tutorial do not fire.
		InitResourceAmount ();

		upgrading = false;

		pulsateSequence = new Sequence ();
		// A loop count of -1 repeats forever. The setter and Update play, rewind and pause the
		// same sequence.
		pulsateSequence.loops = -1;
		pulsateSequence.Append(HOTween.To (backEnd.transform, 0.3f, new TweenParms ().Prop("localScale", Vector3.one * 0.95f)));
		pulsateSequence.Append( HOTween.To(backEnd.transform, 0.3f, new TweenParms().Prop("localScale", Vector3.one)));

		batteryIconScaleSequence = new Sequence ();
		// The sequence is kept after it completes, so FlashDividerOverlay can rewind it with
		// GoTo(0) and replay it on each upgrade.
		batteryIconScaleSequence.autoKillOnComplete = false;
		batteryIconScaleSequence.Append(HOTween.To (batteryIcon.transform, 0f, new TweenParms ().Prop("localScale", Vector3.one * 0.5f)));
		batteryIconScaleSequence.Append( HOTween.To(batteryIcon.transform, 0.3f, new TweenParms().Prop("localScale", Vector3.one * 1.3f)));
		batteryIconScaleSequence.Append( HOTween.To(batteryIcon.transform, 0.2f, new TweenParms().Prop("localScale", Vector3.one)));

		lifeDividerOverlayImage.fillAmount = 0f;
		currentEnergyProductionIncrease = 0f;
		// Set last, so Update and the cap analytics only run once every reference above has been
		// assigned.
		setted = true;
	}

	private void OnDestroy()
	{
		// Both sequences are killed on destroy so the tween library no longer drives a destroyed
		// transform.
		if( pulsateSequence != null ){
			pulsateSequence.Kill();
			pulsateSequence = null;
		}

		if( batteryIconScaleSequence != null ){
			batteryIconScaleSequence.Kill();
			batteryIconScaleSequence = null;
		}
	}

	public virtual void UpgradeResourceCap() {
		// A touch with more than one finger is ignored.
		if (Input.touchCount > 1)
			return;

		if(DisposableSingleton<LevelManager>.instance.status != LevelManager.LevelStatus.STARTED){
			return;
		}


		int cost = resourceCapDM.costForNextLevel;
		string nextResourceCapId = resourceCapDM.next_resourceCapId;

		// The cost is checked against the hero player's resources. On failure the meter shakes and
		// plays a sound.
		if (!DisposableSingleton<LevelManager>.instance.heroPlayer.CanUseResoruces (cost)) {
			Log.Debug ("Not enough resources to upgrade. Earn some cash, boy.");
			// Any shake still running is completed first, so only one shake tween exists at a
			// time.
			if (invalidTweener != null) {
				invalidTweener.Complete ();
			}
			invalidTweener = HOTween.Shake (
				transform,
				0.7f, 
				new TweenParms()
				.Prop(
					"localPosition",
					new PlugVector3X(transform.localPosition.x)
				)
				.Ease(EaseType.Linear)
				.OnComplete(() => {
					invalidTweener.Kill();
					invalidTweener = null;
				}),
				50, 0.175f
			);
			Singleton<AudioFactory>.instance.PlaySfx ("SND1110");
			return;
		}


		if (nextResourceCapId != null) {
			// upgrading stops the refill in Update until FlashDividerOverlay finishes. The meter
			// restarts at zero.
			upgrading = true;
			InitResourceAmount ();
			StartCoroutine(FlashDividerOverlay ());
			Singleton<AudioFactory>.instance.PlaySfx ("SND1112");
			Log.Debug(string.Format("next level cost {0}", resourceCapDM.costForNextLevel));

		} else {
			Log.Debug("Cannot upgrade resource level cap any further");
			Singleton<AudioFactory>.instance.PlaySfx ("SND1113");
		}
	}

	/// <summary>
	/// Same upgrade path as UpgradeResourceCap, minus the level-status, touch and cost checks and
	/// the sounds. It still needs a next cap id.
	/// </summary>
	public virtual void ForceUpgradeResourceCap() {
		string nextResourceCapId = resourceCapDM.next_resourceCapId;

		if (nextResourceCapId != null) {
			upgrading = true;
			InitResourceAmount ();
			StartCoroutine (FlashDividerOverlay ());
		}
	}

	public virtual IEnumerator FlashDividerOverlay ()
	{
		yield return new WaitForSeconds (0.1f);
		// Blinks the divider glow twice over 0.4 s before switching caps.
		lifeDividerOverlayImage.fillAmount = 1f;

		yield return new WaitForSeconds (0.1f);	
		lifeDividerOverlayImage.fillAmount = 0f;
		yield return new WaitForSeconds (0.1f);	
		lifeDividerOverlayImage.fillAmount = 1f;
		yield return new WaitForSeconds (0.1f);	
		lifeDividerOverlayImage.fillAmount = 0f;

		// Goes through the property setter, so the cost text, the reported energy cap and the
		// analytics all update for the new cap.
		resourceCapDM = ClientDataModel.current.resourceCapDM[resourceCapDM.next_resourceCapId];
		lifeDivider.GetComponent<Image> ().sprite = Resources.Load<Sprite>("UI/Battle/"+lifeDividerMap[resourceCapDM.cap]);
		lifeDividerOverlayImage.sprite = Resources.Load<Sprite>("UI/Battle/ProductionUpgrade/"+lifeDividerGlowMap[resourceCapDM.cap]);

		float anglePerSegment = 360f / resourceCapDM.cap;
		float segmentFill = 1f / resourceCapDM.cap;

		// Sweeps one lit segment around the ring, about 0.5 s in total whatever the cap. With a
		// cap of 4, each step turns 90° and lasts 0.125 s. Each step rotates back so the angle
		// does not add up.
		for (int i = 0; i < resourceCapDM.cap; ++i) {
			continuousChargeImage.fillAmount = 0;
			continuousCharge.transform.Rotate(new Vector3(0, 0, -i * anglePerSegment));
			continuousChargeImage.fillAmount = segmentFill;
			yield return new WaitForSeconds(.5f / resourceCapDM.cap);

			continuousCharge.transform.Rotate(new Vector3(0, 0, i * anglePerSegment));
			continuousChargeImage.fillAmount = 0;
		}

		batteryIconScaleSequence.GoTo (0);
		batteryIcon.GetComponent<Image> ().sprite = Resources.Load<Sprite>("UI/Battle/"+batteryAssetMap[resourceCapDM.cap]);
		batteryIconScaleSequence.Play ();

		// Clearing upgrading lets Update resume the refill.
		upgrading = false;
	}

	public virtual void Update() {
		if (!setted || DisposableSingleton<LevelManager>.instance.status != LevelManager.LevelStatus.STARTED ) {
			return;
		}

		if (!upgrading) {
			// Each frame adds deltaTime / (refillRatio × (1 − boost)). A ratio of 2 with a 0.25
			// boost fills one unit every 1.5 s.
			currentResourceAmount += Singleton<MiniGameRealTime>.instance.deltaTime / (resourceCapDM.resourceRefillRatio * (1f - currentEnergyProductionIncrease));
		}
			
		// A cost of -1 means no further upgrade, and the icon stays hidden.
		resourceUpgradeCapIcon.SetActive (resourceCapDM.costForNextLevel != -1 && currentResourceAmount >= resourceCapDM.costForNextLevel);
		solidCharge.GetComponent<Image> ().fillAmount = currentResourceAmount / resourceCapDM.cap;
		resourceText.GetComponent<Text> ().text = string.Format ("{0}/{1}", System.Math.Floor(currentResourceAmount), resourceCapDM.cap);
	}

	/// <summary>
	/// Returns this meter as the target for energy loot right away. The unit itself is added 0.4 s
	/// later by NewEnergyLootEarned.
	/// </summary>
	public virtual Transform PrepareNextEnergyLootDestination() {
		StartCoroutine (NewEnergyLootEarned ());
		return transform;
	}

	protected virtual IEnumerator NewEnergyLootEarned() {
		yield return StartCoroutine (Singleton<MiniGameRealTime>.instance.Wait (0.4f));
		// The increment goes through the setter, so the cap clamp and cap effects still apply.
		currentResourceAmount ++;
		StartCoroutine (ShowParticles ());
	}

	protected virtual IEnumerator ShowParticles() {
		// Turning the container off before on lets a repeated call re-enable it even while it is
		// already active.
		particlesContainer.SetActive (false);
		particlesContainer.SetActive (true);
		yield return new WaitForSeconds (1f);
		particlesContainer.SetActive (false);
	}

	/// <summary>
	/// The returned index is the handle that DeactiveOverridePower needs to remove this boost.
	/// </summary>
	public ulong ActiveOverridePower(float energyProductionIncrease){
		ulong index = energyProductionIncreaseManager.PushItem (energyProductionIncrease);
		currentEnergyProductionIncrease = energyProductionIncreaseManager.currentValue;
		return index;
	}

	/// <summary>
	/// Returns true when no boosts remain, in which case the production boost falls back to 0.
	/// </summary>
	public bool DeactiveOverridePower(ulong index){
		energyProductionIncreaseManager.RemoveItem (index);

		if (!energyProductionIncreaseManager.isEmpty) {
			currentEnergyProductionIncrease = energyProductionIncreaseManager.currentValue;
			return false;
		} else {
			currentEnergyProductionIncrease = 0f;
			return true;
		}
	}

	private void AnalyticsImproveEnergy()
	{
		ReportingUtils.BattleItemUsedReport report = new ReportingUtils.BattleItemUsedReport();
		report.battleId = ReportingUtils.GetCurrentBattleId();

		// The mood fields are filled only when the AI reports a current mood. The battle type is
		// set only when the manager and its model exist.
		IAMoodDM aIMood = DisposableSingleton<IA>.instance.GetCurrentMoodDM();
		if (aIMood != null)
		{
			report.aiMoodId = aIMood.id;
			report.aiMoodName = aIMood.iAMood.ToString();
		}

		if (DisposableSingleton<MinigameManager>.instance != null && DisposableSingleton<MinigameManager>.instance.model != null)
		{
			report.battleType = DisposableSingleton<MinigameManager>.instance.model.battleType;
		}

		Reporting.ReportEnergyImprovedUsed(report);
	}
}
