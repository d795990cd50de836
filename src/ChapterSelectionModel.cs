/// <summary>
/// Carries the name of the chapter to highlight into a chapter-selection popup.
/// </summary>
public class ChapterSelectionModel : PopupDataModel
{
    public string highlightedChapter;
}
