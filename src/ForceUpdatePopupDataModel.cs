/*
 * Carries title, message, one button label and its action into a forced-update popup.
 */
using System;
using UnityEngine;

public class ForceUpdatePopupDataModel : PopupDataModel
{
    public string title;
    public string message;
    public string rightLabel;
    public Action rightAction;
}
