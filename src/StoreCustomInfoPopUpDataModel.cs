using System;

/// <summary>
/// Data for the store info pop-up, holding an offer and a close callback.
/// </summary>
public class StoreCustomInfoPopUpDataModel : PopupDataModel
{
    // action when popup is closed.
    public Action onCloseAction;
    public StoreOfferDM storeOfferDM;
}
