/*
 * Builds and tracks the store's offer cards under a UI grid. Each card is a prefab copy whose
 * StoreCardController configures itself from an offer and the buy and info handlers. Only cards
 * that report themselves configured are kept in the list. Rebuilding means removing every tracked
 * card and then adding offers again, while reconfiguring asks each card to refresh and stops
 * tracking cards that no longer configure.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class StoreCardsListController : MonoBehaviour
{
    [SerializeField] private GameObject storeCardPrefab;
    [SerializeField] private RectTransform storeCardsGroupTransform;
    [SerializeField] private GridLayoutGroup storeCardsGroupGridLayout;

    /// <summary>
    /// Only configured cards are added here, so the list and its Count reflect cards actually kept
    /// for display.
    /// </summary>
    private List<StoreCardController> cardControllersList = new List<StoreCardController>();

    private int currentAmountOfCardItems { get { return cardControllersList.Count; } }

    /// <summary>
    /// Each tracked card removes itself before the list is emptied, so a following AddCard pass
    /// starts from an empty list.
    /// </summary>
    public void CleanStoreOfferCards()
    {
        for (int i = 0;i< cardControllersList.Count;i++)
        {
            cardControllersList[i].RemoveCard();
        }
        cardControllersList.Clear();
    }

    public void ReConfigureCards()
    {
       // Walks backwards so removing the current card does not shift the cards still to be
       // visited; a forward loop would skip the element after each removal.
       for(int i = cardControllersList.Count -1; i >= 0 ; i--)
        {
            StoreCardController storeCardController = cardControllersList[i];
            storeCardController.ReConfigureCardElement();
            if(!storeCardController.IsCardConfigured())
            {
                // The card is only dropped from tracking here; RemoveCard is not called on it.
                cardControllersList.Remove(storeCardController);
            }
        }
    }

    public void AddCard(StoreOfferDM cardOffer, Action<StoreOfferDM, StepContentDM, Currency?, int> buyOfferAction, Action<StoreOfferDM> offerInfoAction)
    {
        // Offers that are not available are skipped before any prefab is created.
        if(!cardOffer.IsAvailable)
        {
            return;
        }

        StoreCardController storeCardController = InstantiateCardPrefab();
        storeCardController.ConfigureCard(cardOffer, buyOfferAction, offerInfoAction);

        // A card that fails to configure is still instantiated under the group but is not tracked,
        // so CleanStoreOfferCards never removes it.
        if (storeCardController.IsCardConfigured())
        {
            AddCardControllerToList(storeCardController);
        }
    }

    private StoreCardController InstantiateCardPrefab()
    {
        GameObject storeCardGameObject = Instantiate(storeCardPrefab);
        // The copy is inactive while it is reparented. SetParent keeps the world transform by
        // default, so local scale and position are then reset to one and zero to sit correctly in
        // the grid.
        storeCardGameObject.SetActive(false);
        storeCardGameObject.transform.SetParent(storeCardsGroupTransform);
		storeCardGameObject.transform.localScale = Vector3.one;
		storeCardGameObject.transform.localPosition = Vector3.zero;
        storeCardGameObject.SetActive(true);
        StoreCardController cardController = storeCardGameObject.GetComponent<StoreCardController>();

        return cardController;
    }

    private void AddCardControllerToList(StoreCardController sCardController)
    {
        cardControllersList.Add(sCardController);
    }

    public bool IsStoreOfferInList (string sku)
    {
        // Linear search by SKU; cards with no offer are skipped, and the first match ends the
        // search.
        foreach (StoreCardController elem in cardControllersList)
        {
            if (elem.storeCardOffer != null && elem.storeCardOffer.sku == sku)
            {
                return true;
            }
        }

        return false;
    }

}
