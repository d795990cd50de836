/*
 * Drives the tower skill button. Start waits until the level is ready, then reads the hero tower's
 * skill, sets its name and icon, builds a pulse tween, and resets the fill. While the level runs,
 * Update copies the skill trigger's fill into fillAmount each frame. That setter clamps the value
 * and, when it reaches full, turns on the glow, the sound and the tutorial, and plays the pulse.
 * TriggerTowerSkill fires the skill only at full charge. Otherwise it shakes the button and plays
 * an error sound. A successful trigger also updates the report counter and sends analytics.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;

// behaviour for tower skill button
public class TowerSkillButtonController : MonoBehaviour {
	public Image cooldownImage;
	public Image towerSkillImage;
	public GameObject glow;
	public Text towerSkillName;
	public Sequence pulsateSequence;
	protected Skill towerSkill;
	protected float _fillAmount;
	private Tweener invalidTweener;

	public virtual float fillAmount {
		get { return _fillAmount; }
		set {
			// Values are clamped to the 0–1 range, so 1.3 becomes 1.
			_fillAmount = Mathf.Clamp (value, 0f, 1f);

			if (_fillAmount >= 1f ) {
				// The glow acts as a one-time latch. The sound and tutorial fire only on the first
				// full frame after TriggerTowerSkill turns the glow off.
				if(!glow.activeInHierarchy){
					glow.SetActive (true);
					Singleton<AudioFactory>.instance.PlaySfx ("SND1107");
					// The tutorial's callback is TriggerTowerSkill, so it goes through the same
					// level, touch and charge checks.
					Singleton<TutorialManager>.instance.ShowTutorialMessageAndHighlight("TE00003",transform.position, true, TriggerTowerSkill);
				}

				pulsateSequence.Play ();
			}

			cooldownImage.fillAmount = _fillAmount;
		}
	}

	// Use this for initialization
	protected virtual IEnumerator Start () {
		// Waits until the level is ready, when the hero player and its tower skill exist.
		while(DisposableSingleton<MinigameManager>.instance.bootStatus < MinigameManager.MinigameBootStatus.LEVEL_READY){
			yield return null;
		}

		towerSkill = DisposableSingleton<LevelManager>.instance.heroPlayer.tower.towerSkill;
		Log.Debug (string.Format ("skill id for tower is {0}", towerSkill));
		SkillDM skillDM = towerSkill.datamodel;
		towerSkillName.text = Singleton<AppLocalization>.instance.Get (skillDM.skillName).ToUpper ();

		yield return StartCoroutine (
			Singleton<AssetInstantiatorHelper>.instance.ConfigureTexture (towerSkillImage, skillDM.icon2dAssetName, skillDM.icon2dBundleId)
		);

		// Built before fillAmount is first assigned, because the setter plays this sequence once
		// the fill is full.
		pulsateSequence = new Sequence ();
		pulsateSequence.loops = -1;
		pulsateSequence.Append(HOTween.To (transform, 0.3f, new TweenParms ().Prop("localScale", Vector3.one * 0.95f)));
		pulsateSequence.Append( HOTween.To(transform, 0.3f, new TweenParms().Prop("localScale", Vector3.one)));

		fillAmount = 0f;
	}

	private void OnDestroy()
	{
		if( pulsateSequence != null ){
			pulsateSequence.Kill();
			pulsateSequence = null;
		}
	}

	// Update is called once per frame
	protected virtual void Update () {
		if ( DisposableSingleton<LevelManager>.instance.status != LevelManager.LevelStatus.STARTED ) {
			return;
		}
		
		// The button only mirrors the skill's own trigger state. Charging happens in the skill,
		// not here.
		fillAmount = towerSkill.trigger.fillAmount;
	}

	public virtual void TriggerEnemyTowerSkill() {
		// Runs the enemy tower's skill directly, with no status, touch or charge checks.
		DisposableSingleton<LevelManager>.instance.enemyTower.towerSkill.Execute();
	}

	public virtual void TriggerTowerSkill(){
		if (DisposableSingleton<LevelManager>.instance.status != LevelManager.LevelStatus.STARTED) {
			return;
		}

		if (Input.touchCount > 1)
			return;

		if (fillAmount >= 1f ) {
			towerSkill.Execute ();
			glow.SetActive (false);
			Singleton<AudioFactory>.instance.PlaySfx ("SND1108");

			if( pulsateSequence != null ){
				// Rewinds the pulse to its first frame before pausing, so the button rests at
				// normal scale.
				pulsateSequence.GoTo (0);
				pulsateSequence.Pause ();
			}

			DisposableSingleton<MinigameManager>.instance.minigameReportGatherer.countPlayerFire ++;
			AnalyticsTowerSkill();
		} else {
			// A shake still running is completed before a new one starts, so only one shake tween
			// exists at a time.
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
			Singleton<AudioFactory>.instance.PlaySfx ("SND1106");
		}
	}

	private void AnalyticsTowerSkill()
	{
		ReportingUtils.BattleItemUsedReport report = new ReportingUtils.BattleItemUsedReport();
		report.battleId = ReportingUtils.GetCurrentBattleId();
		// The item id comes from the hero tower's data, not from the skill instance read in Start.
		report.itemId = DisposableSingleton<LevelManager>.instance.heroTower.towerDefinition.towerDM.skillId;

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


		Reporting.ReportTowerSkillUsed(report);
	}
}
