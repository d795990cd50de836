/*
 * Carries the action for the promo banner's right button.
 */
using System;

public class PromoBannerPopupDataModel : PopupDataModel
{
    public Action onRightButtonAction;
}
