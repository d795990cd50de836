/*
 * Holds a store currency, a blur-hiding flag, and success/cancel callbacks for a store popup.
 */
using System;

public class CurrencyStorePopUpDataModel : PopupDataModel
{
    public Currency storeCurrency;
    public bool forceHideBlur;
    public Action onSuccessCallback;
    public Action onCancelCallback;
}
