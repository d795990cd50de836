/// <summary>
/// Data for the tower-earned pop-up, carrying the earned tower.
/// </summary>
public class TowerEarnedPopupDataModel : PopupDataModel
{
    // model for Tower Earned PopUp
    public TowerDM towerDm;
}
