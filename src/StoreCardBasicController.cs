using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base of the store's cards (StoreEpisodeContent and its kin): a card is NORMAL or EXPANDED, its
/// main button toggles the expanded view, and it shows the player's amount of the currency its
/// offers cost. Cards with their own expansion override ExpandedViewLogic and MainCardButtonLogic.
/// The store opens the last card whose component is enabled.
/// </summary>
public class StoreCardBasicController : MonoBehaviour
{
    public Currency cardCurrency = Currency.TOKEN;
    public Text cardCurrencyAmountText;

    protected StoreCardState cardState = StoreCardState.NORMAL;

    public virtual void MainCardButtonLogic()
    {
        StartCoroutine(ExpandedViewLogic(cardState == StoreCardState.NORMAL));
    }

    /// <summary>
    /// Expands (active) or collapses the card; lockAction runs once the card has changed.
    /// </summary>
    public virtual IEnumerator ExpandedViewLogic(bool active, Action lockAction = null)
    {
        cardState = active ? StoreCardState.EXPANDED : StoreCardState.NORMAL;

        if (lockAction != null)
        {
            lockAction.Invoke();
        }
        yield break;
    }

    /// <summary>
    /// Called by a card's expansion sequence as it expands (active) or collapses, for cards with
    /// an expansion animation of their own to override; the base card has none to play.
    /// </summary>
    protected virtual void AnimateExpansion(bool active)
    {
    }

    /// <summary>
    /// Shows the player's current amount of the card's currency, after a purchase or a refund.
    /// </summary>
    public virtual void CheckCurrencyStatus()
    {
        cardCurrencyAmountText.text = Singleton<UserProfileManager>.instance.userProfile.GetCurrencyAmount(cardCurrency).ToString();
    }
}
