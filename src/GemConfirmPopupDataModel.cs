using System;
using UnityEngine;

/// <summary>
/// Data for confirming a gem offer bought with real money.
/// </summary>
public class GemConfirmPopupDataModel : PopupDataModel
{
    public double offerPrice;   // dolar value of what you are purchasing with real money.
    public int offerAmount;     // amount of tokens to grant.
    public Currency currencyBought;

    public string storeItemId;      // object used to identify store transaction to update model.

    /// <summary>
    /// When true, currencies are not refreshed after the purchase.
    /// </summary>
    public bool avoidUpdateCurrenciesAfterPurchase;

    public Action onCloseAction;
    public Action onConfirmAction;

    public string offerName;
    public string offerDescription;

    public bool forceShowAsConfirmation;

    public string overridenTitle;
    public string overridenMessage;

    public string overridenCancelText;
    public string overridenOkText;
}
