/*
 * Carries a play callback taking a string list and a string.
 */
using System;
using System.Collections.Generic;

public class PreBattlePopupDataModel : PopupDataModel
{
    public Action<List<string>, string> playAction;
}
