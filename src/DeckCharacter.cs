/*
 * Runs one deck slot button for the player's team. Once the minigame has booted, Start finds the
 * slot's index in LevelManager's deckButtonsList, loads the matching owned character from the user
 * profile, prepares its icon, cost and effect images, then sets isSet. ButtonClick spawns that
 * character through heroPlayer when the slot is set, off cooldown and affordable; otherwise it
 * plays a refusal sound and shakes. Update runs the cooldown, filling the icon and raising the
 * power-loading bar, and switches the icon between dimmed and full colour when affordability
 * changes. Cooldown reductions stack in cooldownRatioManager, and each is undone by the index it
 * returned.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;

/// <summary>
/// Manage the object for team's hero 
/// </summary>
public class DeckCharacter : MonoBehaviour
{
	/// <summary>
	/// Battery cost of the slot's character, or 0 when no character is assigned.
	/// </summary>
	protected int price
	{
		get { return characterDefinition != null ? characterDefinition.batteryCost : 0; }
	}

	/// <summary>
	/// Active cooldown ratios. Their currentValue times the definition's cooldown gives the
	/// effective coolDown.
	/// </summary>
	protected SortedGenericStackManager<float> cooldownRatioManager = new SortedGenericStackManager<float> ();

	private int deckPosition;
	/// <summary>
	/// Effective cooldown length in seconds. currentCoolDown counts down from it to 0, and 0 means
	/// ready.
	/// </summary>
	protected float coolDown;
	public float currentCoolDown;
	protected bool isSet;
	public CharacterDefinition characterDefinition;

	public Image buttonHeroAvatarOn;
	public Image buttonHeroAvatarOff;

	public Image characterIcon;
	public Image characterIconBackground;
	public float charIconBackgroundAlpha = 0.3f;

	public Image energy;
	public Image energyBack;
	public Image energyIcon;
	public Text energyText;

	public Image glow;
	public Image powerLoading;
	public Image pulseEffect;

	public Image electrifiedIcon;
	public Image electrifiedEffect;
	protected bool playGlowDone;
	protected bool isElectrifiedPlaying;
	
	public GameObject OverdrivePowerDeckEffect;
	protected bool overdrivePowerEffectPlaying;
	
	/// <summary>
	/// Last affordability seen by Update. The icon colour and avatar change only when this value
	/// flips.
	/// </summary>
	protected bool changedToPayable = true;
	
	private Tweener invalidTweener;
	
	private float characterIconHeight;
	/// <summary>
	/// Local position of the power-loading bar; over one cooldown it climbs from minus half the
	/// icon height to plus half.
	/// </summary>
	private Vector3 powerLoadingObjPosition;
	
	private Color characterIconColor;
	
	protected virtual IEnumerator Start ()
	{
		while(DisposableSingleton<MinigameManager>.instance.bootStatus < MinigameManager.MinigameBootStatus.DONE)
		{
			yield return null;
		}
		
		// Must be set before cooldownRatioManager is first pushed to.
		cooldownRatioManager.sortMethod = (a, b) => { return (int) (a.value - b.value); };
		
		deckPosition = DisposableSingleton<LevelManager>.instance.deckButtonsList.IndexOf (this);
		// Slots beyond the length of the profile's deck end setup here with isSet false, so Update
		// and ButtonClick ignore them.
		if(Singleton<UserProfileManager>.instance.userProfile.deck.Length <= deckPosition)
		{
			yield break;
		}
		
		characterDefinition = null;

		// The deck entry is the key into ownedCharacters; a missing or null definition also leaves
		// the slot unset.
		if (Singleton<UserProfileManager>.instance.userProfile.ownedCharacters.TryGetValue
			   (Singleton<UserProfileManager>.instance.userProfile.deck [deckPosition], 
				out characterDefinition) && characterDefinition != null)
		{
			//	hero avatar buttons
			buttonHeroAvatarOff.gameObject.SetActive(true);
			buttonHeroAvatarOn.gameObject.SetActive(false);
			//	icon for hero and its background
			characterIconBackground.gameObject.SetActive(true);
			characterIcon.gameObject.SetActive(true);
			//	energuy stuff
			energy.gameObject.SetActive(true);
			energyBack.gameObject.SetActive(true);
			energyText.gameObject.SetActive(true);
			energyText.text = price.ToString ();
			energyIcon.gameObject.SetActive(true);
			energyIcon.fillAmount = 0;
			
			characterIcon.fillAmount = 1;
			buttonHeroAvatarOn.fillAmount = 0;
			
			powerLoading.gameObject.SetActive(false);
			pulseEffect.gameObject.SetActive(false);
			
			electrifiedIcon.gameObject.SetActive(false);
			electrifiedEffect.gameObject.SetActive(false);
			
			currentCoolDown = 0;
			
			CharacterDefinition.IconAssetStruct ias = characterDefinition.GetIconAssetVP();
			
			// Waits for the icon sprite to download. The background then copies its sprite and
			// material and is shown at charIconBackgroundAlpha.
			yield return StartCoroutine(Extensions.DownloadAndSetSpriteFromAssetBundle(characterIcon, ias.iconAssetName, ias.iconAssetBundle));
			characterIcon.gameObject.SetActive(true);
			characterIconBackground.sprite = characterIcon.sprite;
			characterIconBackground.material = characterIcon.material;
			
			coolDown = characterDefinition.cooldown;
			
			Color iconAlpha = characterIconBackground.color;
			iconAlpha.a = charIconBackgroundAlpha;
			characterIconBackground.color = iconAlpha;
			
			characterIconColor = characterIcon.color;
			characterIconHeight = characterIconBackground.rectTransform.rect.height;
			
			powerLoadingObjPosition = new Vector3(0, -1 * characterIconHeight / 2, 0);
			
			// Dimmed look for an unaffordable character: 0.6 is taken off each channel of the
			// original colour, which is kept in characterIconColor for restoring.
			characterIcon.color = new Color (characterIconColor.r - 0.6f, characterIconColor.g - 0.6f, 
											 characterIconColor.b - 0.6f);
			
			playGlowDone = false;
			isElectrifiedPlaying = false;
			
			isSet = true;
		}
    }
	
	public virtual void ButtonClick (){
		// Multi-touch presses are ignored.
		if(Input.touchCount > 1){
			return;
		}
		
		if(DisposableSingleton<LevelManager>.instance.status != LevelManager.LevelStatus.STARTED){
			return;
		}
		
		if (isSet == false || currentCoolDown > 0 || DisposableSingleton<LevelManager>.instance.heroPlayer.CanUseResoruces(price) == false)
		{
            // FALSE-SOUND
            Singleton<AudioFactory>.instance.PlaySfx("SND1101");
			// A shake already running is completed first, so repeated invalid presses don't stack;
			// the finished tween clears itself from invalidTweener.
			if(invalidTweener != null){
				invalidTweener.Complete();
			}
			
			invalidTweener = HOTween.Shake(transform, 0.7f, new TweenParms().
								Prop("localPosition", new PlugVector3X(transform.localPosition.x)).
								Ease(EaseType.Linear).
								OnComplete(delegate {
									invalidTweener.Kill();
									invalidTweener = null;
								}), 50f, 0.175f);
			return;
		}
		
		// Cooldown and visuals are reset only when the spawn succeeds; a failed spawn changes
		// nothing here.
		if(DisposableSingleton<LevelManager>.instance.heroPlayer.SpawnCharacterEntity(characterDefinition))
		{
			currentCoolDown = coolDown;
			
			energy.fillAmount = 0;
			characterIcon.fillAmount = 0;
			
			buttonHeroAvatarOn.fillAmount = 0;
			
			// Returns the power-loading bar to the bottom of the icon for the new cooldown.
			powerLoadingObjPosition = new Vector3(0, -1 * characterIconHeight / 2, 0);
			powerLoading.rectTransform.localPosition = powerLoadingObjPosition;
			
			pulseEffect.gameObject.SetActive(false);

            // CHARACTER-USED-SOUND
            Singleton<AudioFactory>.instance.PlaySfx("SND1102");
					
			playGlowDone = false;
			
			StartCoroutine(ElectrifiedRoutine ());
		}
	}
	
	IEnumerator GlowAndPulseRoutine ()
	{
		playGlowDone = true;
		
		glow.gameObject.SetActive(true);

		yield return new WaitForSeconds(0.75f);
		
		glow.gameObject.SetActive(false);
		
		// The pulse appears only if the slot is still off cooldown when the 0.75 s glow ends; a
		// spawn during the glow skips it.
		if(currentCoolDown == 0)
		{
			pulseEffect.gameObject.SetActive(true);
		}
	}
	
	IEnumerator ElectrifiedRoutine ()
	{
		// While this flag is set, Update does not show the power-loading bar.
		isElectrifiedPlaying = true;
		
		electrifiedIcon.gameObject.SetActive(true);
		electrifiedEffect.gameObject.SetActive(true);
		
		yield return new WaitForSeconds(0.4f);
		
		electrifiedIcon.gameObject.SetActive(false);
		electrifiedEffect.gameObject.SetActive(false);
		
		isElectrifiedPlaying = false;
	}
	
	protected virtual void Update ()
	{
		if(isSet == false || Singleton<MiniGameRealTime>.instance.timeScale == 0 ||
			DisposableSingleton<LevelManager>.instance.status != LevelManager.LevelStatus.STARTED)
		{
			return;
		}
		
		// Checked every frame, even during cooldown, so the dimming below follows the player's
		// resources at all times.
		bool canPay = DisposableSingleton<LevelManager>.instance.heroPlayer.CanUseResoruces(price);

		if(currentCoolDown > 0)
		{				
			float increment = Singleton<MiniGameRealTime>.instance.deltaTime;
			
			currentCoolDown = Mathf.Max(currentCoolDown - Singleton<MiniGameRealTime>.instance.deltaTime, 0);
			
			// Each fill grows by deltaTime over coolDown, so it reaches 1 as the cooldown ends. A
			// 4-second cooldown at 0.02 s frames adds 0.005 per frame for 200 frames.
			energy.fillAmount += increment / coolDown;
			characterIcon.fillAmount += increment / coolDown;
			buttonHeroAvatarOn.fillAmount += increment / coolDown;
			
			powerLoadingObjPosition.y += characterIconHeight * increment / coolDown;
			powerLoading.rectTransform.localPosition = powerLoadingObjPosition;
			
			if(isElectrifiedPlaying == false && powerLoading.gameObject.activeInHierarchy == false)
			{
				powerLoading.gameObject.SetActive(true);
			}
		}
		else
		{
			if(powerLoading.gameObject.activeInHierarchy == true)
			{
				powerLoading.gameObject.SetActive(false);
			}
		
			// Glow, sound and tutorial prompts fire once per cooldown, when the slot is both ready
			// and affordable. A successful spawn resets playGlowDone.
			if(playGlowDone == false && canPay)
			{
                // WHEEL-LEFT-SOUND
                Singleton<AudioFactory>.instance.PlaySfx("SND1104");
				StartCoroutine(GlowAndPulseRoutine());
				playGlowDone = true;	

				Singleton<TutorialManager>.instance.ShowTutorialMessageAndHighlight ("TE00002", transform.position, true, ButtonClick);
				Singleton<TutorialManager>.instance.ShowTutorialHighlight ("TE00004", transform.position, ButtonClick);
			}
		}
		
		if(changedToPayable == false && canPay){
			changedToPayable = true;
            // SELECT-SOUND
            Singleton<AudioFactory>.instance.PlaySfx("SND1121");
			characterIcon.color = characterIconColor;
			buttonHeroAvatarOn.gameObject.SetActive(true);
		}

		if(changedToPayable == true && canPay == false){
			changedToPayable = false;
			characterIcon.color = new Color (characterIconColor.r - 0.6f, characterIconColor.g - 0.6f, 
											 characterIconColor.b - 0.6f);
			buttonHeroAvatarOn.gameObject.SetActive(false);
		}
	}
	
	public virtual ulong ActivateCooldownReduction (float cooldownsRatio)
	{
		if(isSet == false)
		{
			return 0;
		}
		
		// The flag keeps further activations from starting duplicate effect routines while one is
		// still running.
		if(overdrivePowerEffectPlaying == false){
			overdrivePowerEffectPlaying = true;
			StartCoroutine(OverdrivePowerEffectRoutine());
		}
		
		// Each push returns an index for DeactivateCooldownReduction. For example, a 10-second
		// cooldown with a currentValue of 0.5 becomes 5 seconds. Any running cooldown ends at once
		// and the fills show full.
		ulong index = cooldownRatioManager.PushItem(cooldownsRatio);
		coolDown = characterDefinition.cooldown * cooldownRatioManager.currentValue;
		currentCoolDown = 0;
		
		energy.fillAmount = 1;
		characterIcon.fillAmount = 1;
		buttonHeroAvatarOn.fillAmount = 1;
		
		// Only stored here; this position is not applied to the bar's RectTransform in this
		// method.
		powerLoadingObjPosition.y = characterIconHeight;
		
		return index;
	}
	
	public virtual bool DeactivateCooldownReduction (ulong index)
	{
		if(isSet == false)
		{
			return true;
		}
		
		cooldownRatioManager.RemoveItem(index);
		// While other reductions remain, the recomputed cooldown applies from the next spawn, and
		// false is returned.
		if(cooldownRatioManager.isEmpty == false)
		{
			coolDown = characterDefinition.cooldown * cooldownRatioManager.currentValue;
			return false;
		}
		
		// Removing the last reduction restores the base cooldown and starts a full cooldown with
		// empty fills; true tells the caller none remain. An unset slot also returns true.
		coolDown = characterDefinition.cooldown;
		currentCoolDown = coolDown;
		
		energy.fillAmount = 0;
		characterIcon.fillAmount = 0;
		buttonHeroAvatarOn.fillAmount = 0;
		
		powerLoadingObjPosition = new Vector3(0, -1 * characterIconHeight / 2, 0);
		powerLoading.rectTransform.localPosition = powerLoadingObjPosition;
		
		return true;
	}
	
	IEnumerator OverdrivePowerEffectRoutine (){
		OverdrivePowerDeckEffect.SetActive(true);
		
		// The effect stays visible while MinigameManager's overdriveHeroPowerActive is true,
		// checked once per frame.
		while(DisposableSingleton<MinigameManager>.instance.overdriveHeroPowerActive)
		{
			yield return null;
		}
		
		OverdrivePowerDeckEffect.SetActive(false);
    
		overdrivePowerEffectPlaying = false;
	}
} 
