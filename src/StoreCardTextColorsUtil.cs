/*
 * Maps a store card color to a title color and a body text color. Colors that the switches do not
 * list fall back to gray.
 */
using UnityEngine;

public class StoreCardTextColorsUtil : DisposableSingleton<StoreCardTextColorsUtil>
{
    #region Colors Library

    /// <summary>
    /// Each channel is a byte value divided by 255f. The f keeps the division in floating point;
    /// 248/255 in integers would give 0.
    /// </summary>
    private Color purpleTitle = new Color(1, 248/255f, 235/255f);
    private Color purpleText = new Color(210/255f, 166/255f, 197/255f);
    
    private Color greenTitle = new Color(18/255f, 75/255f, 4/255f);
    private Color greenText = new Color(72/255f, 104/255f, 27/255f);

    private Color whiteTitle = new Color(52/255f, 61/255f, 80/255f);
    private Color whiteText = new Color(166/255f, 169/255f, 173/255f);

    /// <summary>
    /// Yellow cards use the same color for both title and text.
    /// </summary>
    private Color yellowTitle = new Color(158/255f, 102/255f, 6/255f);
    private Color yellowText = new Color(158/255f, 102/255f, 6/255f);

    #endregion
    
    #region Colors Getters

    public Color GetTextRelatedColor(PrefabColor cardPrefabColor)
    {
        switch (cardPrefabColor)
        {
            case PrefabColor.PURPLE: return purpleText;
            case PrefabColor.GREEN: return greenText;
            case PrefabColor.WHITE: return whiteText;
            case PrefabColor.YELLOW: return yellowText;
        }
        
        return Color.gray;
    }
    
    public Color GetTextTitleRelatedColor(PrefabColor cardPrefabColor)
    {
        switch (cardPrefabColor)
        {
            case PrefabColor.PURPLE: return purpleTitle;
            case PrefabColor.GREEN: return greenTitle;
            case PrefabColor.WHITE: return whiteTitle;
            case PrefabColor.YELLOW: return yellowTitle;
        }

        return Color.gray;
    }
    
    #endregion
}
