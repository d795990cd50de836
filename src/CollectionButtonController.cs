/*
 * Drives one hero slot button in the collection and deck UI. SetAsDeckButton or
 * SetAsCollectionButton fills the slot: it waits for the icon download, then UpdateStatsAndState
 * picks the rarity stars, energy cost, owned or locked look and tutorial highlights. ButtonClick
 * acts on the WorldMapUIManager collection state: NORMAL starts a transition, EXPANDED opens the
 * hero card, and SELECTION toggles hiring through HireAvailableButtonLogic and the
 * HireAvailableLogic coroutine. The _isSet flag gates changes to the stars and the hired icon, and
 * CleanButtonInstance clears it. Icons appear and disappear through alpha-fading coroutines that
 * last a third of WorldMapUIManager.TRANSITION_TIME.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Holoville.HOTween;  

public class CollectionButtonController : MonoBehaviour
{
    public GameObject dataContainer;

    public Image buttonHeroAvatarOn;
    public Image buttonHeroAvatarOff;
    public Image characterIcon;
    public Image characterGreyBackgnd;
    public Image unknownCharacterIcon;
    public Image loadingIcon;
    public Image tappedIcon;

    public GameObject commonRarityStars;
    public GameObject uncommonRarityStars;
    public GameObject rareRarityStars;
    public GameObject superrareRarityStars;
    public GameObject premiumRarityStars;
    /// <summary>
    /// Whichever of the five star objects matches the current rarity; UpdateStatsAndState hides the
    /// previous one before replacing it, and RarityStarsLogic and ChangeSelectedStatus toggle it.
    /// </summary>
    private GameObject currentRarityStarsObj;
    
    public Image hiredIcon;
    public Image availableIcon;
    public Image energyBack;
    public Image energyIcon;
    public Text energyText;

    public Image lockIcon;

    public GameObject notificationIcon;

    public GameObject lockedHeroBarContainer;
    public Image lockedHeroProgressBar;
    public Text lockedHeroRequirementText;
    public GameObject lockedHeroUnlockLabel;

    /// <summary>
    /// Shake tween started by TriggerInvalidBehaviour; it is null when none is playing, and that
    /// coroutine polls it for null to know when to finish.
    /// </summary>
    private Tweener invalidTweener = null;
    /// <summary>
    /// Per-button copy of the icon material, so that setting _EffectAmount greys only this button;
    /// it is destroyed when replaced and in OnDestroy.
    /// </summary>
    private Material iconMaterialInstance;
    /// <summary>
    /// Read here only by the hire debug log.
    /// </summary>
    private int collectionSlotIndex;
    private string _characterInstance;
    private CharacterDefinition _characterDefinition;
    private bool _isHired;
    private bool _isSetAsDeckButton; //this flag is used to determine if the button is on the deck or the collection
    private bool _isSet;
    private bool _isSelected;
    /// <summary>
    /// Blocks HireAvailableButtonLogic from starting a second hire coroutine until
    /// HireAvailableLogic's wait has ended.
    /// </summary>
    private bool isHiringButtonLogicRunning;

    public string characterInstance
    {
        get { return _characterInstance; }
    }
    public CharacterDefinition characterDefinition
    {
        get { return _characterDefinition; }
    }
    public bool isHired
    {
        get { return _isHired; }
    }
    public bool isSet
    {
        get { return _isSet; }
    }
    public bool isSelected
    {
        get { return _isSelected; }
    }

    /// <summary>
    /// Requires the stored treasure count to reach the rarity requirement; with no definition both
    /// helpers return 0, so this reads true (0 &gt;= 0).
    /// </summary>
    private bool isReadyToUnlock
    {
        get
        {
            int amountRequired = GetEvolveRequiredAmount();
            int amountInStorage = GetCurrentHeroTreasureAmount();
            return amountInStorage >= amountRequired;
        }
    }

    /// <summary>
    /// Runs as a coroutine but never waits; greying the icon also shows the off avatar and the lock
    /// icon.
    /// </summary>
    private IEnumerator Start()
    {
        //Initial check to avoid incorrect notifications
        if (notificationIcon != null)
        {
            notificationIcon.SetActive(false);
        }

        SetButtonIconGreyscale(true);
        yield break;
    }

    /// <summary>
    /// SetDeckBackground only fades this image while the object is active, so it is switched off
    /// directly on disable.
    /// </summary>
    void OnDisable()
    {
        if (characterGreyBackgnd != null && characterGreyBackgnd.gameObject != null)
        {
            characterGreyBackgnd.gameObject.SetActive(false);
        }
    }

    void OnDestroy()
    {
        if (iconMaterialInstance != null)
        {
            Destroy(iconMaterialInstance);
        }
    }

    /// <summary>
    /// Shows the spinner and, only when charDef is non-null, stores the character, waits for its
    /// icon sprite, refreshes the stats and marks the slot hired, set and in the deck. With a null
    /// charDef only the index changes, and the previous character fields are kept.
    /// </summary>
    public IEnumerator SetAsDeckButton(int index, string instanceId, CharacterDefinition charDef)
    {
        if (loadingIcon != null)
        {
            loadingIcon.gameObject.SetActive(true);
        }

        if (unknownCharacterIcon != null)
        {
            unknownCharacterIcon.gameObject.SetActive(false);
        }

        collectionSlotIndex = index;
        if (charDef != null)
        {
            _characterInstance = instanceId;
            _characterDefinition = charDef;

            if (lockIcon != null)
            {
                lockIcon.gameObject.SetActive(false);
            }

            // The flags below are set only after this wait, so isSet and the hire state keep their
            // old values while the icon downloads.
            yield return StartCoroutine(characterIcon.DownloadAndSetSpriteFromAssetBundle(characterDefinition.characterDM.iconAsset1, characterDefinition.characterDM.asset2dAssetBundleId));

            characterIcon.gameObject.SetActive(true);
            UpdateStatsAndState(_characterDefinition);
            _isHired = true;
            _isSet = true;
            _isSetAsDeckButton = true;
        }

        if (loadingIcon != null)
        {
            loadingIcon.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Unlike the deck version, the definition and instance id are overwritten even when null, so a
    /// null definition clears the character; hire status comes from the isHired argument.
    /// </summary>
    public IEnumerator SetAsCollectionButton(int index, string instanceId, CharacterDefinition charDefinition, bool isHired = false)
    {
        if (loadingIcon != null)
        {
            loadingIcon.gameObject.SetActive(true);
        }

        if (unknownCharacterIcon != null)
        {
            unknownCharacterIcon.gameObject.SetActive(false);
        }

        _characterDefinition = charDefinition;
        _characterInstance = instanceId;
        collectionSlotIndex = index;

        if (characterDefinition != null)
        {
            yield return StartCoroutine(characterIcon.DownloadAndSetSpriteFromAssetBundle(characterDefinition.characterDM.iconAsset1, characterDefinition.characterDM.asset2dAssetBundleId));
            
            characterIcon.gameObject.SetActive(true);

            UpdateStatsAndState(_characterDefinition);
            _isHired = isHired;
            _isSet = true;
            _isSetAsDeckButton = false;
            // Runs after _isSet becomes true, because RarityStarsLogic does nothing while the slot
            // is unset.
            RarityStarsLogic(true);
        }


        if (loadingIcon != null)
        {
            loadingIcon.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Only hides the unknown and lock icons; the character data is left as it was
    /// (CleanButtonInstance clears it).
    /// </summary>
    public void SetAsAnEmptySpace()
    {
        if (unknownCharacterIcon != null)
        {
            unknownCharacterIcon.gameObject.SetActive(false);
        }

        if (lockIcon != null)
        {
            lockIcon.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Swaps the on and off avatars. The first time, or whenever the Image holds a different
    /// material, it clones that material and destroys the old clone, then sets the shader float
    /// _EffectAmount to 1 for grey or 0 for colour. The lock icon follows the greyscale state.
    /// </summary>
    public void SetButtonIconGreyscale(bool isGreyscale)
    {
        buttonHeroAvatarOn.gameObject.SetActive(!isGreyscale);
        buttonHeroAvatarOff.gameObject.SetActive(isGreyscale);
        if (characterIcon.material != iconMaterialInstance)
        {
            if (iconMaterialInstance != null)
            {
                Destroy(iconMaterialInstance);
            }
            iconMaterialInstance = new Material(characterIcon.material);
            characterIcon.material = iconMaterialInstance;
        }
        Material m = iconMaterialInstance;
        m.SetFloat("_EffectAmount", isGreyscale ? 1.0f : 0.0f);

        if (lockIcon != null)
        {
            lockIcon.gameObject.SetActive(isGreyscale);
        }
    }

    /// <summary>
    /// Reads the requirement for the hero's current rarity from ClientDataModel.rarityRequirements;
    /// returns 0 with no definition.
    /// </summary>
    int GetEvolveRequiredAmount()
    {
        if (_characterDefinition == null) { return 0; }
        return ClientDataModel.rarityRequirements[_characterDefinition.rarity];
    }

    /// <summary>
    /// Looks up this hero's treasure by character_treasureId in the user profile; returns 0 when
    /// there is no definition or no entry.
    /// </summary>
    int GetCurrentHeroTreasureAmount()
    {
        int amountInStorage = 0;
        if (_characterDefinition == null) { return amountInStorage; }
        
        //Get how many pieces of treasure I have in the storage
        Treasure currentHeroTreasures;
        if (Singleton<UserProfileManager>.instance.userProfile.treasures.TryGetValue(_characterDefinition.characterDM.character_treasureId, out currentHeroTreasures))
        {
            amountInStorage = currentHeroTreasures.amount;
        }
        return amountInStorage;
    }

    /// <summary>
    /// Needs both the container and the fill image assigned, otherwise nothing changes. Example: 3
    /// stored of 10 required shows "3/10" and a fill of 0.3; 12 of 10 hides the text, shows the
    /// unlock label and caps the fill at 1.
    /// </summary>
    public void ActivateLockedHeroBar()
    {
        if (lockedHeroBarContainer == null || lockedHeroProgressBar == null)
        {
            return;
        }

        //Activate unlock label and return it's a special case
        if (lockedHeroUnlockLabel != null)
        {
            lockedHeroUnlockLabel.SetActive(isReadyToUnlock);
        }

        lockedHeroBarContainer.SetActive(true);

        //Figure out the ammount required to unlock the hero
        int amountRequired = GetEvolveRequiredAmount();

        //Figure out the ammount in storage for this hero
        int amountInStorage = GetCurrentHeroTreasureAmount();

        //Deploy the text if needed
        bool showText = amountInStorage < amountRequired;
        if (showText)
        {
            //Fill the text
            string txtString = amountInStorage.ToString() + "/" + amountRequired.ToString();
            lockedHeroRequirementText.text = txtString;
            lockedHeroRequirementText.gameObject.SetActive(true);
        }
        else
        {
            lockedHeroRequirementText.gameObject.SetActive(false);
        }

        //Deploy the bar if needed

        if (amountRequired > 0)
        {
            lockedHeroProgressBar.fillAmount = Mathf.Min((float)amountInStorage / (float)amountRequired, 1);
            lockedHeroProgressBar.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// A null def logs a warning and changes nothing. Legendary heroes use the premium stars. Rank
    /// above 0 counts as owned and gets the coloured avatar with no lock or bar; rank 0 gets the
    /// locked bar and greyscale.
    /// </summary>
    public void UpdateStatsAndState(CharacterDefinition def)
    {
        if (def == null)
        {
            Log.Warning("CollectionButtonController UpdateStatsAndState CharacterDefinition is null");
            return;
        }

        if (currentRarityStarsObj != null)
        {
            currentRarityStarsObj.SetActive(false);
            currentRarityStarsObj = null;
        }

        switch (def.rarity)
        {
            case CharacterRarity.COMMON:
                currentRarityStarsObj = commonRarityStars;
                break;
            case CharacterRarity.UNCOMMON:
                currentRarityStarsObj = uncommonRarityStars;
                break;
            case CharacterRarity.RARE:
                currentRarityStarsObj = rareRarityStars;
                break;
            case CharacterRarity.SUPERRARE:
                currentRarityStarsObj = superrareRarityStars;
                break;
            case CharacterRarity.LEGENDARY:
                currentRarityStarsObj = premiumRarityStars;
                break;
        }

        currentRarityStarsObj.SetActive(true);

        energyText.text = def.batteryCost.ToString();

        if (def.rank > 0)
        {
            buttonHeroAvatarOn.gameObject.SetActive(true);
            buttonHeroAvatarOff.gameObject.SetActive(false);

            if (lockIcon != null)
            {
                lockIcon.gameObject.SetActive(false);
            }

            if (lockedHeroBarContainer != null)
            {
                lockedHeroBarContainer.SetActive(false);
            }

            SetButtonIconGreyscale(false);
        }
        //Activate the hero Bar for locked heroes
        else
        {
            ActivateLockedHeroBar();
            SetButtonIconGreyscale(true);
        }

        // The notification shows only when def.id is in the static heroNotificationList. Each
        // tutorial highlight calls ButtonClick when tapped; for an unowned hero a second tutorial
        // index is tried when the first call returns false.
        if (notificationIcon != null)
        {
            notificationIcon.SetActive(false);

            if (UserProfileManager.heroNotificationList.Count > 0)
            {
                bool bShowNotification = UserProfileManager.heroNotificationList.Contains(def.id);
                notificationIcon.SetActive(bShowNotification);

                if (bShowNotification)
                {
                    if (def.rank == 0)
                    {
                        //Not owned hero
                        if (!Singleton<TutorialManager>.instance.ShowTutorialHighlight(TutorialTextIndex.TE00007, this.transform.position, ButtonClick))
                        {
                            Singleton<TutorialManager>.instance.ShowTutorialHighlight(TutorialTextIndex.TE00036, this.transform.position, ButtonClick);
                        }
                    }
                    else
                    {
                        //Already owned hero
                        Singleton<TutorialManager>.instance.ShowTutorialHighlight(TutorialTextIndex.TE00021, this.transform.position, ButtonClick);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Re-reads the definition from the profile's owned characters by instance id; an empty id or a
    /// character that is not owned leaves everything as it was, apart from the hidden notification.
    /// </summary>
    public void UpdateCharacterDefinition()
    {
        if (notificationIcon != null)
        {
            notificationIcon.SetActive(false);
        }

        if (string.IsNullOrEmpty(_characterInstance))
        {
            return;
        }

        CharacterDefinition charDef;
        if (Singleton<UserProfileManager>.instance.userProfile.ownedCharacters.TryGetValue(_characterInstance, out charDef))
        {
            _characterDefinition = charDef;
            UpdateStatsAndState(_characterDefinition);
        }
    }

    /// <summary>
    /// Stars and hire icons are turned off before _isSet and the definition are cleared, because
    /// RarityStarsLogic and HireEnergyIconsLogic do nothing once these are cleared.
    /// </summary>
    public void CleanButtonInstance()
    {
        notificationIcon.SetActive(false);
        buttonHeroAvatarOn.gameObject.SetActive(false);
        buttonHeroAvatarOff.gameObject.SetActive(true);
        characterGreyBackgnd.gameObject.SetActive(false);
        RarityStarsLogic(false);
        _isHired = false;
        HireEnergyIconsLogic(false, false);
        _characterDefinition = null;
        _characterInstance = string.Empty;
        characterIcon.gameObject.SetActive(false);
        _isSet = false;
    }

    public void ResetButtonAndHide(bool hide = true)
    {
        characterGreyBackgnd.gameObject.SetActive(false);
        if (hide)
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Ignores multi-touch, taps during a transition, taps in NORMAL while the screen is not idle,
    /// taps while the curtain is not hidden, and taps in the OFF state.
    /// </summary>
    public void ButtonClick()
    {
        //Check if there are no fast touches or touches while it's moving
        if (Input.touchCount >1 ||
            DisposableSingleton<WorldMapUIManager>.instance.collectionState == CollectionViewState.TRANSITION ||
            (DisposableSingleton<WorldMapUIManager>.instance.collectionState == CollectionViewState.NORMAL && !DisposableSingleton<WorldMapUIManager>.instance.ScreenIdle()) ||
            (Singleton<CurtainManager>.instance.controller.status != CurtainManager.CurtainStatus.HIDDEN || DisposableSingleton<WorldMapUIManager>.instance.collectionState == CollectionViewState.OFF))
        {
            return;
        }
        // Input stays off from here on; only the empty-slot branches and the HireAvailableLogic
        // coroutine re-enable it in this class.
        Singleton<EventInputSystem>.instance.DisableEventSystem();

        switch (DisposableSingleton<WorldMapUIManager>.instance.collectionState)
        {
            case CollectionViewState.NORMAL:
                DisposableSingleton<WorldMapUIManager>.instance.ActivateCollectionTransition(false);
                Singleton<AudioFactory>.instance.PlaySfx("SND2123");
                break;
            case CollectionViewState.EXPANDED:
                if (characterDefinition != null)
                {

                    DisposableSingleton<WorldMapUIManager>.instance.ShowHeroCard(_characterInstance);
                    Singleton<AudioFactory>.instance.PlaySfx("SND4101");

                }
                else
                {
                    Singleton<EventInputSystem>.instance.EnableEventSystem();
                }
                break;
            case CollectionViewState.SELECTION:
                if (characterDefinition != null)
                {
                    // Requests the opposite of the current hire status.
                    HireAvailableButtonLogic(!_isHired);
                    Singleton<AudioFactory>.instance.PlaySfx("SND4104");
                }
                else
                {
                    Singleton<EventInputSystem>.instance.EnableEventSystem();
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Hides the rarity stars while selected; the coroutine finishes at once.
    /// </summary>
    public IEnumerator ChangeSelectedStatus(bool selected)
    {
        _isSelected = selected;
        currentRarityStarsObj.SetActive(!selected);
        yield break;
    }

    /// <summary>
    /// Coroutines cannot start on an inactive object, so the background is switched on or off
    /// directly in that case.
    /// </summary>
    public void SetDeckBackground(bool show)
    {
        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(ImageFadeLogic(characterGreyBackgnd, show));
        }
        else
        {
            characterGreyBackgnd.gameObject.SetActive(show);
        }
    }

    /// <summary>
    /// Acts only for a set, active, owned (rank &gt; 0) hero. Available shows when showHire is set
    /// and the hero is not hired; hired shows when both hold; tapped shows whenever the hero is
    /// hired in the collection, whatever showHire is; the energy back, icon and text follow
    /// showEnergy. Each call starts six new fade coroutines.
    /// </summary>
    public void HireEnergyIconsLogic(bool showHire, bool showEnergy)
    {
        if (gameObject == null || characterDefinition == null)
            return;

        if (isSet && gameObject.activeInHierarchy && characterDefinition.rank > 0)
        {
            StartCoroutine(ImageFadeLogic(availableIcon, showHire && !_isHired));
            StartCoroutine(ImageFadeLogic(hiredIcon, _isHired && showHire));
            StartCoroutine(ImageFadeLogic(tappedIcon, _isHired && !_isSetAsDeckButton));
            StartCoroutine(ImageFadeLogic(energyBack, showEnergy));
            StartCoroutine(ImageFadeLogic(energyIcon, showEnergy));
            StartCoroutine(TextFadeLogic(energyText, showEnergy));
        }
    }

    public void CheckForSelectionTutorial(string heroId)
    {
        if (characterDefinition != null && characterDefinition.id == heroId)
        {
            Singleton<TutorialManager>.instance.ShowTutorialHighlight(TutorialTextIndex.TE00010, this.transform.position, ButtonClick);
        }
    }

    /// <summary>
    /// Gated on _isSet so that an empty slot's stars object is left untouched.
    /// </summary>
    public void RarityStarsLogic(bool show)
    {
        if (isSet)
        {
            currentRarityStarsObj.SetActive(show);
        }
    }

    public void HiredIconLogic(bool show)
    {
        if (isSet)
        {
            hiredIcon.gameObject.SetActive(show);
        }
    }

    /// <summary>
    /// Drops multi-touch, empty slots, a hire already running, and requests that match the current
    /// status.
    /// </summary>
    public void HireAvailableButtonLogic(bool isHiring)
    {
        if (Input.touchCount > 1 || characterDefinition == null || isHiringButtonLogicRunning)
        {
            return;
        }

        if (_isHired == isHiring)
        {
            return;
        }

        StartCoroutine(HireAvailableLogic(isHiring));
        Singleton<AudioFactory>.instance.PlaySfx("SND4104");
    }

    /// <summary>
    /// Hire status changes only if WorldMapUIManager.HeroSlotHiring accepts the request. The wait
    /// of TRANSITION_TIME / 2.5 (0.4 s when TRANSITION_TIME is 1 s) holds off further hires and
    /// input until it ends.
    /// </summary>
    IEnumerator HireAvailableLogic(bool isHiring)
    {
        isHiringButtonLogicRunning = true;

        if(DisposableSingleton<WorldMapUIManager>.instance.HeroSlotHiring(isHiring, _characterInstance, _characterDefinition.rank))
        {
            SetHireStatus(isHiring);   
        }

        Log.Debug("Hire/Available button pressed in #" + collectionSlotIndex + " collection icon!");

        yield return new WaitForSeconds(WorldMapUIManager.TRANSITION_TIME / 2.5f);

        isHiringButtonLogicRunning = false;
        Singleton<EventInputSystem>.instance.EnableEventSystem();

        yield break;
    }

    /// <summary>
    /// The hire and energy icons stay visible only in the SELECTION state; in any other state this
    /// call fades them out.
    /// </summary>
    public void SetHireStatus(bool isHired)
    {
        _isHired = isHired;

        bool showHireEnergy = DisposableSingleton<WorldMapUIManager>.instance.collectionState == CollectionViewState.SELECTION;
        HireEnergyIconsLogic(showHireEnergy, showHireEnergy);
    }

    /// <summary>
    /// Resets alpha to 1, because the fade coroutines may have left the tapped icon partly or fully
    /// transparent.
    /// </summary>
    public void ActivateHeroCardHighlight(bool active)
    {
        Color fullAlpha = tappedIcon.color;
        fullAlpha.a = 1.0f;
        tappedIcon.color = fullAlpha;

        tappedIcon.gameObject.SetActive(active);
    }

    /// <summary>
    /// A running shake is completed first, and its OnComplete nulls the field. A new 0.7 s shake on
    /// local x then starts, and the coroutine waits each frame until that shake's OnComplete clears
    /// the field.
    /// </summary>
    public IEnumerator TriggerInvalidBehaviour()
    {
        if (invalidTweener != null)
            invalidTweener.Complete();

        invalidTweener = HOTween.Shake(transform, 0.7f, new TweenParms()
            .Prop("localPosition", new Holoville.HOTween.Plugins.PlugVector3X(transform.localPosition.x))
            .Ease(EaseType.EaseInBack)
            .OnComplete(delegate() { invalidTweener.Kill(); invalidTweener = null; }), 50f, 0.175f);

        while (invalidTweener != null)
        {
            yield return new WaitForEndOfFrame();
        }

        yield break;
    }

    /// <summary>
    /// Starts alpha at the opposite end and waits a frame, then activates the object for a fade-in.
    /// Each frame alpha moves 15 * deltaTime of the remaining gap toward the target (25% at 60 fps)
    /// for TRANSITION_TIME / 3 seconds. At the end the object is activated or deactivated to match
    /// show, so a fade-out ends disabled.
    /// </summary>
    IEnumerator ImageFadeLogic(Image targetImage, bool show)
    {
        Color fromColor = targetImage.color;
        fromColor.a = show ? 0 : 1;
        targetImage.color = fromColor;

        yield return new WaitForEndOfFrame();
        if (show)
            if (!targetImage.gameObject.activeInHierarchy)
                targetImage.gameObject.SetActive(true);

        float alphaTarget = show ? 1f : 0f;
        float counter = WorldMapUIManager.TRANSITION_TIME / 3f;
        while (counter > 0f)
        {
            fromColor.a = Mathf.Lerp(fromColor.a, alphaTarget, 15 * Time.deltaTime);
            targetImage.color = fromColor;
            counter -= Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }

        targetImage.gameObject.SetActive(show);
    }

    /// <summary>
    /// Uses the same lerp as ImageFadeLogic, but activates the text up front and never deactivates
    /// it, so a fade-out leaves the text active and nearly transparent.
    /// </summary>
    IEnumerator TextFadeLogic(Text targetText, bool show)
    {
        Color fromColor = targetText.color;
        fromColor.a = show ? 0 : 1;
        targetText.color = fromColor;
        targetText.gameObject.SetActive(true);

        float alphaTarget = show ? 1f : 0f;
        float counter = WorldMapUIManager.TRANSITION_TIME / 3f;
        while (counter > 0f)
        {
            fromColor.a = Mathf.Lerp(fromColor.a, alphaTarget, 15 * Time.deltaTime);
            targetText.color = fromColor;
            counter -= Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
    }
}
