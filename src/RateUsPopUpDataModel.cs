/// <summary>
/// Adds no fields; it only supplies a distinct popup model type.
/// </summary>
public class RateUsPopUpDataModel : PopupDataModel
{
    
}
