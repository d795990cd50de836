using UnityEngine;

/// <summary>
/// The coloured background of a store card and of its results popup: one background object per
/// PrefabColor, in the enum's order (GREEN, YELLOW, WHITE, PURPLE), of which only the card's
/// colour is shown.
/// </summary>
public class StoreCardBackgroundBehaviour : MonoBehaviour
{
    public GameObject[] colorBackgrounds;

    public void SetCardBackground(PrefabColor cardPrefabColor)
    {
        int index = (int)cardPrefabColor;
        if (index >= colorBackgrounds.Length)
        {
            Log.Warning("StoreCardBackgroundBehaviour: no background for colour {0}", cardPrefabColor);
        }

        for (int i = 0; i < colorBackgrounds.Length; i++)
        {
            colorBackgrounds[i].SetActive(i == index);
        }
    }
}
