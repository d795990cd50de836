/*
 * Runs the hero collection popup. It lays owned heroes, in the order from GetSortedCollection,
 * into a grid of 12-slot pages that scroll horizontally in steps of 1920 units, and lets the
 * player edit a five-slot deck. Deck edits change only cachedDeckDefinition and set
 * deckWasChanged; the cache is compacted and sent through SessionManager.UpdateDeck when the
 * player confirms or the popup closes. Awake starts InitializeCollection, and Update watches the
 * scroll offset and starts SetScrollPageOffset to animate page changes. Every canvas fade goes
 * through CanvasGroupFadeLogic.
 */
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class CollectionSceneController : PopupController
{
    public CanvasGroup collectionCanvasGroup;
    public Canvas collectionCanvas;
    public CollectionHeroCardLogic heroCardLogic;
    public GameObject collectionButtonPrefab;

    public GridLayoutGroup collectionGrid;
    [SerializeField]
    List<CollectionButtonController> collectionGridElements = new List<CollectionButtonController>();
    public RectTransform collectionScrollRectTransform;
    private ScrollRect collectionScrollRect;


    public Text editButtonText;
    public GameObject editButtonObject;
    public GameObject confirmButtonObject;
    public CanvasGroup deniedMessageCanvas;
    public Text deniedMessageText;

    public RectTransform scrollAreaObject;

    public Button CloseHeroCardButton;

    private bool editButtonReady = true;
    private bool deniedMovementRunning;
    /// <summary>
    /// Working copy of the deck: five entries, with string.Empty marking a free slot. Hiring and
    /// firing edit only this list until SaveCachedDeckToDefinition sends it.
    /// </summary>
    private List<string> cachedDeckDefinition = new List<string>();
    /// <summary>
    /// Set by a successful HireTargetHero. While it is true, EditButtonLogic is ignored, and
    /// confirming or closing saves the cache.
    /// </summary>
    private bool deckWasChanged;
    List<string> sortedOwnedHeroes;

    /// <summary>
    /// GetSortedCollection overwrites this with POWER on every call.
    /// </summary>
    CollectionSorting currentSortingOption = CollectionSorting.NEWEST;
    int heroSlotsPerPage = 12;


    private int amountOfPages;
    public CollectionScrollPageIconController collectionScrollPageIconLogic;
    /// <summary>
    /// Zero-based index of the page shown; page n rests at x = -1920 * n.
    /// </summary>
    private int currentPage = 0;
    /// <summary>
    /// True while SetScrollPageOffset runs, so Update does not start a second page change.
    /// </summary>
    private bool collectionScrollUpdating = false;

    public CanvasGroup loadingCanvasGroup;
    /// <summary>
    /// Set by UpdateHeroCollectionAfterRankUp and passed to each button's selection tutorial check
    /// when edit mode starts.
    /// </summary>
    string lastHiredHeroId = string.Empty;

    void Awake()
    {
        Init();
	    DisposableSingleton<WorldMapUIManager>.instance.CollectionSceneRegistration(this);
        // StartCoroutine runs InitializeCollection up to its first yield, and it has none before
        // its end, so the whole grid is built before the next line runs.
        StartCoroutine(InitializeCollection());
        // Looked up only after the grid exists; SetScrollPageOffset checks it for null before
        // toggling dragging.
        collectionScrollRect = collectionScrollRectTransform.gameObject.GetComponent<ScrollRect>();
        heroCardLogic.collectionController = this;
    }

    private void Update()
    {
        // First clamps the content into the range [-(pages-1)*1920, 0]; with 3 pages that range is
        // [-3840, 0].
        float scrollXPos = collectionScrollRectTransform.localPosition.x;
 	    
        if (scrollXPos > 0)
        {
            collectionScrollRectTransform.localPosition = new Vector3(0, collectionScrollRectTransform.localPosition.y, 0);
        }
        else if (scrollXPos < (amountOfPages - 1) * -1920f)
        {
            collectionScrollRectTransform.localPosition = new Vector3((amountOfPages - 1) * -1920f, collectionScrollRectTransform.localPosition.y, 0);
        }
        else if (!collectionScrollUpdating)
        {
            // Distance from the current page's rest position; a drag of more than 15 units moves
            // one page. Example: on page 1 (rest -1920) at x = -1940 the delta is 20, so page 2
            // follows. After the clamp the delta cannot fall below -15 on page 0 or rise above 15
            // on the last page, so currentPage stays in range.
            float scrollDelta = (currentPage * -1920f) - scrollXPos;
            if (scrollDelta < -15)
            {
                currentPage--;
                StartCoroutine(SetScrollPageOffset());                
            }
            else if (scrollDelta > 15)
            {
                currentPage++;
                StartCoroutine(SetScrollPageOffset());                                
            }
        }
    }

    public IEnumerator SetScrollPageOffset()
    {
        // Blocks Update and turns off dragging for the whole animation, so the target page cannot
        // change midway.
        collectionScrollUpdating = true;
        if (collectionScrollRect != null)
        {
           collectionScrollRect.horizontal = false;
        }
        // currentPage already holds the new page, so only its slots stay active and the old page's
        // slots hide as the slide starts.
        DeactivateHiddenHeroSlots();
        Vector3 currentPos = collectionScrollRectTransform.localPosition;
        float targetXPos = currentPage * -1920f;
        float counter = WorldMapUIManager.TRANSITION_TIME / 2;
        collectionScrollPageIconLogic.ActivatePageIcon(currentPage);
        while (counter > 0)
        {
            // Eases by a factor of 10*deltaTime per frame for half of TRANSITION_TIME. This may
            // stop short of the target, so the line after the loop snaps to it exactly.
            currentPos.x = Mathf.Lerp(currentPos.x, targetXPos, 10 * Time.deltaTime);
            collectionScrollRectTransform.localPosition = currentPos;
            counter -= Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        collectionScrollRectTransform.localPosition = new Vector3(targetXPos, currentPos.y, currentPos.z);
        // Dragging comes back after 0.5 s and page changes after 0.2 s more, so a drag still in
        // motion does not flip another page straight away.
        yield return new WaitForSeconds(0.5f);
        if (collectionScrollRect != null)
        {
            collectionScrollRect.horizontal = true;
        }
        yield return new WaitForSeconds(0.2f);
        collectionScrollUpdating = false;
    }

    public IEnumerator InitializeCollection()
    {
        ShowLoading();
        UpdateCachedDeck();
        sortedOwnedHeroes = GetSortedCollection();
        // One page more than the number of full pages, and at least two: 0 heroes give 2 pages, 12
        // give 2, 24 give 3, and 25 give 3.
        amountOfPages = (sortedOwnedHeroes.Count / heroSlotsPerPage) + 1;
        amountOfPages = amountOfPages > 2 ? amountOfPages : 2;
        // The content width has to match the page count, because the clamp in Update assumes it.
        scrollAreaObject.sizeDelta = new Vector2(amountOfPages * 1920, scrollAreaObject.rect.height);

        for (int x = 0; x < (amountOfPages * heroSlotsPerPage); x++)
        {
            // Creates a button only when the list is exactly one entry short of x, so existing
            // entries are reused and missing ones are appended in order.
            if (x == collectionGridElements.Count)
            {
                GameObject button = Instantiate(collectionButtonPrefab, Vector3.zero, Quaternion.identity) as GameObject;
                button.transform.SetParent(collectionGrid.transform);
                button.transform.localScale = Vector3.one;
                collectionGridElements.Add(button.GetComponent<CollectionButtonController>());
                // New slots past the first page start hidden, which matches what
                // DeactivateHiddenHeroSlots does for page 0.
                if (x >= heroSlotsPerPage)
                {
                    collectionGridElements[x].dataContainer.SetActive(false);
                }
            }
            if (x < sortedOwnedHeroes.Count)
            {
                // Each slot fills in its own coroutine, which may still be running when the
                // loading fade-out starts.
                StartCoroutine(SetCollectionCharacter(x, sortedOwnedHeroes[x]));
            }
        }

        collectionScrollPageIconLogic.Initialize(amountOfPages);
        HideLoading();
        yield break;
    }

    void DeactivateHiddenHeroSlots()
    {        
        // Only indices in [page*12, (page+1)*12) stay active; for page 1 that is slots 12 to 23.
        int firstIndex = currentPage * heroSlotsPerPage;       
        bool activeSlot = false;

        for (int x = 0; x < collectionGridElements.Count; x++)
        {
            activeSlot = firstIndex <= x && x < (currentPage + 1) * heroSlotsPerPage;            
            collectionGridElements[x].dataContainer.SetActive(activeSlot);            
        }
    }
    private List<string> GetSortedCollection()
    {
        List<string> sortedList = new List<string>();
        
        currentSortingOption = CollectionSorting.POWER;
        // currentSortingOption was set to POWER on the line above, so this switch takes the POWER
        // case.
        switch (currentSortingOption)
        {
            case CollectionSorting.NEWEST:
                sortedList.AddRange(Singleton<UserProfileManager>.instance.userProfile.ownedCharacters.Keys);                
                break;
            case CollectionSorting.RARITY:
                List<CharacterDefinition> tempList = new List<CharacterDefinition>();
                tempList.AddRange(Singleton<UserProfileManager>.instance.userProfile.ownedCharacters.Values);
                Log.Debug("Owned Characters list lenght: " + tempList.Count);
                // Orders by rarity, then rank, then level, each highest first. List.Sort is not
                // stable, so heroes that tie on all three can come out in any order.
                tempList.Sort(delegate(CharacterDefinition a, CharacterDefinition b)
                {                   
                    CharacterRarity aRarity = a.rarity;
                    CharacterRarity bRarity = b.rarity;

                    if (aRarity > bRarity)
                    {
                        return -1;
                    }

                    if (aRarity < bRarity)
                    {
                        return 1;
                    }
                    if (a.rank > b.rank)
                    {
                        return -1;
                    }

                    if (a.rank < b.rank)
                    {
                        return 1;
                    }
                    if (a.level > b.level)
                    {
                        return -1;
                    }

                    if (a.level < b.level)
                    {
                        return 1;
                    }
                    return 0;
                }
                );
                foreach (CharacterDefinition characterDef in tempList)
                {
                    sortedList.Add(characterDef.id);
                }
                break;
            case CollectionSorting.POWER:
                List<CharacterDefinition> tempList2 = new List<CharacterDefinition>();
                tempList2.AddRange(Singleton<UserProfileManager>.instance.userProfile.ownedCharacters.Values);
                Log.Debug("Owned Characters list lenght: " + tempList2.Count);
  
                // Heroes with a nonzero rank come first, ordered by ceiled power, highest first.
                // Rank-0 heroes follow, ordered by GetFactorForUnlockEvolution, highest first,
                // then by ceiled power. Example: A (rank 0, factor 0.8, power 50) precedes B (rank
                // 0, factor 0.5, power 90), and any ranked hero precedes both. Powers 10.2 and
                // 10.9 both ceil to 11 and count as a tie.
                tempList2.Sort(delegate(CharacterDefinition a, CharacterDefinition b)
                {      
                    int aPower = Extensions.CeilToInt(a.power);
                    int bPower = Extensions.CeilToInt(b.power);
                    bool aRank = (a.rank != 0);
                    bool bRank = (b.rank != 0);
                    
                    if (aRank == bRank)
                    {
                        if (!aRank)
                        {
                            float aHunger = a.GetFactorForUnlockEvolution();
                            float bHunger = b.GetFactorForUnlockEvolution();
                            
                            if (aHunger > bHunger)
                            {
                                return -1;
                            }
                            if (aHunger < bHunger)
                            {
                                return 1;
                            }
                            if (aPower > bPower)
                            {
                                return -1;
                            }
                            if (aPower < bPower)
                            {
                                return 1;
                            }
                        }

                        if (aPower > bPower)
                        {
                            return -1;
                        }

                        if (aPower < bPower)
                        {
                            return 1;
                        }
                    }
                    else
                    {
                        if (aRank)
                        {
                            return -1;
                        }
                        return 1;
                    }
                    return 0;
                }
                );
                // Only ids are returned; their order sets the slot order and, through the count,
                // the number of pages.
                foreach (CharacterDefinition characterDef in tempList2)
                {
                    sortedList.Add(characterDef.id);
                    Log.Debug(string.Format("{0}: BPoints: {1}, HC: {2}", characterDef.name, characterDef.power, characterDef.characterHungerFactor));
                }
                break;
        }
        return sortedList;
    }

    /// <summary>
    /// Fills the collection slot at the given index with the owned hero.
    /// </summary>
    IEnumerator SetCollectionCharacter(int index, string instanceId)
    {
        // Guards against more owned heroes than grid slots; in that case the slot is left as it
        // is.
        if (index >= collectionGridElements.Count)
        {
            Log.Error("Target Slot index is out of collectionGridElements range");
            yield break;
        }
        CharacterDefinition characterDef;
        // An id that is not in ownedCharacters leaves its slot unchanged.
        if (Singleton<UserProfileManager>.instance.userProfile.ownedCharacters.TryGetValue(instanceId, out characterDef))
        {
            // The hire status comes from the cached deck, while the highlight below comes from the
            // saved profile deck.
            bool isHired = cachedDeckDefinition.Contains(instanceId);
            yield return StartCoroutine(collectionGridElements[index].SetAsCollectionButton(index, instanceId, characterDef, isHired));
            // FirstOrDefault yields null when the id is absent, so only heroes in the saved deck
            // get highlighted.
            if (!string.IsNullOrEmpty(Singleton<UserProfileManager>.instance.userProfile.deck.FirstOrDefault(d => d == instanceId)))
            {
                collectionGridElements[index].ActivateHeroCardHighlight(true);
            }
        }
    }

    /// <summary>
    /// Updates the cached deck with the actual user deck.
    /// </summary>
    private void UpdateCachedDeck()
    {
        // Example: a saved deck [a, b] becomes [a, b, empty, empty, empty].
        cachedDeckDefinition.Clear();
        cachedDeckDefinition.AddRange(Singleton<UserProfileManager>.instance.userProfile.deck);
        // Pads the list to five entries with nulls, which the loop below turns into string.Empty.
        // The saved deck must hold at most five ids; a longer deck makes the array size negative
        // and the allocation throws.
        cachedDeckDefinition.AddRange(new string[5 - Singleton<UserProfileManager>.instance.userProfile.deck.Length]);
        for (int i = 0; i < cachedDeckDefinition.Count; i++)
        {
            if (cachedDeckDefinition[i] == null)
            {
                cachedDeckDefinition[i] = string.Empty;
            }
        }
    }


    /// <summary>
    /// Updates hire status for the selected hero.
    /// </summary>
    /// <returns>True if the hero was updated succesfully.</returns>
    public bool HireTargetHero(bool isHiring, string charId, int rank)
    {
        // A rank-0 hero cannot be hired. Instead, edit mode ends (saving any pending edits) and
        // the hero card opens.
        if (rank == 0)
        {
            ConfirmButtonLogic();
            DisposableSingleton<WorldMapUIManager>.instance.ShowHeroCard(charId);
            return false;
        }
        // A hero that is not in the collection returns false and changes nothing.
        int charCollectionIndex = sortedOwnedHeroes.FindIndex(x => x == charId);
        if (charCollectionIndex != -1)
        {
            if (isHiring)
            {
                //Check for first free slot
                int cachedDeckSlot = cachedDeckDefinition.FindIndex(x => x == string.Empty);
                if (cachedDeckSlot != -1)
                {
                    //Set cached hero in the selected slot
                    cachedDeckDefinition[cachedDeckSlot] = charId;

                    //-FTUE tutorial:
                    Vector3 worldPos = DisposableSingleton<WorldMapUIManager>.instance.buttonPrevious.transform.position;
                    // Places the tutorial highlight 90 units to the right of and 90 units below
                    // the previous-page button.
                    worldPos.x += 90;
                    worldPos.y -= 90;
                    Singleton<TutorialManager>.instance.ShowTutorialMessageAndHighlight("TE00011", worldPos, false, DisposableSingleton<WorldMapUIManager>.instance.CollectionPreviousButtonOnClick);
                    
                    //-end of FTUE ------------------------------------------------------------------------------------------------------------------------------------
                }
                else
                {
                    Log.Error("There's no empty space in cached deck!!");
                    return false;
                }
            }
            else
            {
                //Find hero in cached deck
                int cachedDeckSlot = cachedDeckDefinition.FindIndex(x => x == charId);
                if (cachedDeckSlot != -1)
                {
                    //Clear the hero's cached slot
                    cachedDeckDefinition[cachedDeckSlot] = string.Empty;
                }
                else
                {
                    Log.Error("Hero doesn't exists in cached deck! Id: " + charId);
                    return false;
                }
                // Clears the button's hired mark to match the slot that was just emptied.
                collectionGridElements[charCollectionIndex].SetHireStatus(false);
            }
            // Reached only after the cache has changed; returning true tells the caller the move
            // was accepted.
            deckWasChanged = true;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Updates hero collection after first rank up. Collection gets reseted to current state.
    /// </summary>
    public void UpdateHeroCollectionAfterFirstEvolve(string heroId)
    {
        // Re-reads the saved deck first, replacing any unsaved cache edits, so the hire status set
        // next matches the profile.
        UpdateCachedDeck();
        UpdateHeroCollectionAfterRankUp(heroId);
        UpdateAllHeroCollectionAfterRankUp();
        // Also refreshes each hero shown in the world map's current deck list.
        for (int i = 0; i < DisposableSingleton<WorldMapUIManager>.instance.currentDeckSortedList.Count; i++)
        {
            DisposableSingleton<WorldMapUIManager>.instance.currentDeckSortedList[i].UpdateCharacterDefinition();
        }
    }

    public void CloseHeroCardButtonLogic()
    {
        DisposableSingleton<WorldMapUIManager>.instance.HideHeroCard();
    }

    //Hero card logic
    public void HeroCardLogic(string heroId, bool show, string lastHeroId)
    {
        if(show)
        {
            // With an empty id the card is shown holding whatever hero it last displayed.
            if (!string.IsNullOrEmpty(heroId))
            {
                heroCardLogic.SetHeroCard(heroId);
            }
        }
        else
        {
            // Hiding the card points the tutorial at the edit button, with EditButtonLogic as its
            // action.
            Singleton<TutorialManager>.instance.ShowTutorialMessageAndHighlight("TE00009", editButtonObject.transform.position, true, EditButtonLogic);
        }
        CloseHeroCardButton.gameObject.SetActive(show);
        heroCardLogic.Show(show);
    }

    /// <summary>
    /// Updates the hero collection hero slot on the screen using the definition saved in the UserProfile.
    /// </summary>
    /// <param name="heroId">Hero identifier.</param>
    public void UpdateHeroCollectionAfterRankUp(string heroId)
    {
        int charCollectionIndex = sortedOwnedHeroes.FindIndex(x => x == heroId);
        // Skips heroes that are not in the collection or that lie beyond the built slots.
        if ((charCollectionIndex != -1) && (charCollectionIndex < collectionGridElements.Count))
        {
            collectionGridElements[charCollectionIndex].SetButtonIconGreyscale(false);
            collectionGridElements[charCollectionIndex].UpdateCharacterDefinition();
            bool isHired = cachedDeckDefinition.Contains(heroId);
            collectionGridElements[charCollectionIndex].SetHireStatus(isHired);
            // Remembered for the selection tutorial check in EditButtonLogicRoutine.
            lastHiredHeroId = heroId;
        }
    }

    /// <summary>
    /// Updates all hero collection slots on the screen using the definition saved in the UserProfile.
    /// </summary>
    public void UpdateAllHeroCollectionAfterRankUp()
    {
        for (int i = 0; i < collectionGridElements.Count; i++)
        {
            if (collectionGridElements[i] != null)
            {
                collectionGridElements[i].UpdateCharacterDefinition();
            }
        }
    }

    public void EditButtonLogic()
    {
        // Edit mode cannot be reopened while unsaved edits exist.
        if(deckWasChanged)
        {
            return;
        }
        if (editButtonReady)
        {
            // Acts as a debounce: further taps are ignored until the routine resets this flag 0.75
            // s later.
            editButtonReady = false;
            StartCoroutine(EditButtonLogicRoutine());
        }
    }

    IEnumerator EditButtonLogicRoutine()
    {
        Singleton<AudioFactory>.instance.PlaySfx("SND4102");
        editButtonText.text = Singleton<AppLocalization>.instance.Get("collection_save");
        editButtonObject.SetActive(false);
        confirmButtonObject.SetActive(true);
        
        // Switches the shared view state to SELECTION and closes any open hero card before the
        // buttons show their hire icons.
        DisposableSingleton<WorldMapUIManager>.instance.collectionState = CollectionViewState.SELECTION;
        DisposableSingleton<WorldMapUIManager>.instance.HideHeroCard();
         
        AnalyticsEditButtonActivated(true);
        
        foreach (CollectionButtonController button in collectionGridElements)
        {
            button.HireEnergyIconsLogic(true, true);
            button.CheckForSelectionTutorial(lastHiredHeroId);
        }
        yield return new WaitForSeconds(0.75f);
        editButtonReady = true;        
    }

    public void ConfirmButtonLogic()
    {
        Singleton<AudioFactory>.instance.PlaySfx("SND4103");
        editButtonText.text = Singleton<AppLocalization>.instance.Get("collection_edit");
        editButtonObject.SetActive(true);
        confirmButtonObject.SetActive(false);
        AnalyticsEditButtonActivated(false);
        
        // Returns the shared view state to EXPANDED before any save starts.
        DisposableSingleton<WorldMapUIManager>.instance.collectionState = CollectionViewState.EXPANDED;

        foreach (CollectionButtonController button in collectionGridElements)
        {
            button.HireEnergyIconsLogic(false, false);
        }
        // The save runs as a coroutine, so ConfirmButtonLogic returns before the server replies.
        if (deckWasChanged)
        {
            StartCoroutine(SaveCachedDeckToDefinition());
        }
    }

    /// <summary>
    /// Updates the deck with the cached values. Updates deck UI accordingly.
    /// </summary>
    IEnumerator SaveCachedDeckToDefinition(bool showEnergyIcons = true)
    {
        // Cleared first, so a confirm or close that arrives during the save does not start a
        // second save of the same edits.
        deckWasChanged = false;
        deniedMessageText.text = Singleton<AppLocalization>.instance.Get("collection_updating_deck");
        yield return StartCoroutine(CanvasGroupFadeLogic(deniedMessageCanvas, true));
        // Compacts the cache before either the world map deck UI or the server sees it.
        DeckDefinitionSorting();
        DisposableSingleton<WorldMapUIManager>.instance.CurrentDeckSorting(cachedDeckDefinition, showEnergyIcons);
        bool waitingForUpdateDeck = true;
        // The response is never inspected; the callback only ends the wait below.
        Singleton<SessionManager>.instance.UpdateDeck((response) =>
	          {
  	            waitingForUpdateDeck = false;
  	            return;
	          }, cachedDeckDefinition);            
        // Polls once per frame. If the callback never runs, the coroutine stays in this loop and
        // the message stays on screen.
        while(waitingForUpdateDeck)
        {
            yield return new WaitForEndOfFrame();
        }
        yield return StartCoroutine(CanvasGroupFadeLogic(deniedMessageCanvas, false));
    }

    /// <summary>
    /// To evit blank spaces in the middle of the deck, its being sorted
    /// eand blanked spaces are moved to the end.
    /// </summary>
    private void DeckDefinitionSorting()
    {
        // Keeps the ids in their order and moves blanks to the end at the same length: [a, empty,
        // c, empty, empty] becomes [a, c, empty, empty, empty].
        List<string> tempDef = new List<string>();
        int cachedDeckCount = cachedDeckDefinition.Count;
        for (int i = 0; i < cachedDeckCount; i++)
        {
            if (!string.IsNullOrEmpty(cachedDeckDefinition[i]))
            {
                tempDef.Add(cachedDeckDefinition[i]);
            }
        }
        cachedDeckDefinition.Clear();
        cachedDeckDefinition.AddRange(tempDef);
        for (int i = cachedDeckDefinition.Count; i < cachedDeckCount; i++)
        {
            cachedDeckDefinition.Add(string.Empty);
        }
    }

    void ShowLoading()
    {
        StartCoroutine(CanvasGroupFadeLogic(loadingCanvasGroup, true));
    }

    void HideLoading()
    {
        StartCoroutine(CanvasGroupFadeLogic(loadingCanvasGroup, false));
    }

    #region IPopup

    public void Close()
    {
        // The parameterless overload closes as if the back button was not used.
        Close(false);
    }
    
    public override void Close(bool fromBackButton = false)
    {
        // CloseRoutine runs up to its first yield here, and the two world map calls below run
        // before its fades finish.
        StartCoroutine(CloseRoutine());
        DisposableSingleton<WorldMapUIManager>.instance.ShowMailboxElement(true);
        DisposableSingleton<WorldMapUIManager>.instance.ShowBottomUIElements(true);
    }
    
    IEnumerator CloseRoutine()
    {
        if (deckWasChanged)
        {
            // Pending edits are saved before the fade-out, with energy icons turned off on the
            // world map deck.
            yield return StartCoroutine(SaveCachedDeckToDefinition(false));
            deckWasChanged = false;
        }
        yield return StartCoroutine(CanvasGroupFadeLogic(collectionCanvasGroup, false));
        // Unregisters the popup from WorldMapUIManager, undoing the registration made in Awake.
        DisposableSingleton<WorldMapUIManager>.instance.CollectionSceneRegistration(null);
        if (SceneTransitionManager.currentSceneModel.scene == SceneRegistry.WorldMapScene)
        {
            DisposableSingleton<WorldMapUIManager>.instance.ForceStadiumClickTutorial();
        }
        // Closes the popup last, only after the save and the fade have completed.
        PopupManager.ClosePopup(popUpModel);
    }


    #endregion IPopup


    /// <summary>
    /// Show denied message and vibrate Hero card.
    /// </summary>
    /// <param name="heroId">Hero identifier.</param>
    public IEnumerator DeniedMovementLogic(string heroId, string keyText)
    {
        // A second call while one is running does nothing, so the shake and the message never
        // overlap.
        if(!deniedMovementRunning)
        {
            deniedMovementRunning = true;
            int heroCollectionIdx = sortedOwnedHeroes.FindIndex(x => x == heroId);
            
            
            // An unknown hero id shows nothing, but the guard is still cleared.
            if (heroCollectionIdx != -1)
            {
                deniedMessageText.text = Singleton<AppLocalization>.instance.Get(keyText);
                // Runs in sequence: shake the card, fade the message in, hold it for 1 s, then
                // fade it out.
                yield return StartCoroutine(collectionGridElements[heroCollectionIdx].TriggerInvalidBehaviour());
                yield return StartCoroutine(CanvasGroupFadeLogic(deniedMessageCanvas, true));
                yield return new WaitForSeconds(1f);
                yield return StartCoroutine(CanvasGroupFadeLogic(deniedMessageCanvas, false));
            }
            deniedMovementRunning = false;
        }
    }

    IEnumerator CanvasGroupFadeLogic(CanvasGroup target, bool show)
    {
        float alpha = show ? 0f : 1f;
        // Starts from the opposite alpha. The group is not interactable while fading in, but stays
        // interactable while fading out until the end.
        target.alpha = alpha;
        target.interactable = !show;
        target.gameObject.SetActive(true);
        float alphaTarget = show ? 1f : 0f;
        float counter = WorldMapUIManager.TRANSITION_TIME / 3;
        while (counter > 0)
        {
            // Eases by 15*deltaTime per frame for a third of TRANSITION_TIME, then snaps to the
            // target. At 60 fps, when showing, alpha goes 0, 0.25, 0.44, 0.58 and so on.
            alpha = Mathf.Lerp(alpha, alphaTarget, 15 * Time.deltaTime);
            target.alpha = alpha;
            counter -= Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        target.alpha = alphaTarget;
        target.interactable = show;
        // A group that has been hidden ends up inactive, so it no longer receives input or draws.
        target.gameObject.SetActive(show);
    }

    void AnalyticsEditButtonActivated(bool currentState)
    {
        // Reports true when edit mode starts and false when the player confirms.
        Reporting.EditButtonClicked(currentState);
    }
}
