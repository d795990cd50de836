/// <summary>
/// Carries a stage and its stage data into a stage-selection popup.
/// </summary>
public class PvEStageSelectionModel : PopupDataModel
{
    public PveStageDM pveStageDM;
    public PveStageDataDM pveStageDataDM;
}
