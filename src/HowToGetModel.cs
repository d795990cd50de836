/// <summary>
/// Data for the how-to-get pop-up, with analytics for its events.
/// </summary>
public class HowToGetModel : PopupDataModel
{
    public string treasureId;
    public LootType lootType;
    public string amountString;
    // Track analytic events from HowToGetPopup
    public HowToGetPopupController.AnalyticContainer analytic;
}
