/*
 * Carries the action for the settings popup to run on close.
 */
using System;

public class SettingsPopUpModel : PopupDataModel {

    public Action closeAction;
}
