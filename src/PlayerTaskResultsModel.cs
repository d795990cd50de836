/*
 * Carries a player task and a close callback into a task-results popup.
 */
using System;

public class PlayerTaskResultsModel : PopupDataModel
{
    public PlayerTaskDM taskDM;

    public Action onCloseAction;
}
