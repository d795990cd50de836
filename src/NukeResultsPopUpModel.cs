/*
 * Carries stage data, the nuke response, and close and re-nuke callbacks into a popup.
 */
using System;

public class NukeResultsPopUpModel : PopupDataModel
{
    public PveStageDataDM pveStageDataDM;
    public PveNukeResponseObject nukeResponseObject;

    public Action onCloseAction;
    public Action onReNukeAction;
}
