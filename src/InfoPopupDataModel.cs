/*
 * Carries title, message, and a label and action for each of two buttons into an info popup.
 */
using System;
using UnityEngine;

public class InfoPopupDataModel : PopupDataModel
{
    public string title;
    public string message;
    public string leftLabel;
    public string rightLabel;
    public Action leftAction;
    public Action rightAction;
}
