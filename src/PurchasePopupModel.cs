/*
 * Carries a cost, where a null currency means none is set, text overrides, and purchase, cancel
 * and not-enough-currency callbacks.
 */
using System;

public class PurchasePopupModel : PopupDataModel
{
    public Currency? currencyToSpend;
    public int currencyAmount;

    public string overridenTitle;
    public string overridenMessage;

    public Action onPurchaseAction;
    public Action onCancelAction;

    public Action onNotEnoughCurrencyAction;
}
