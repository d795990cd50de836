using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The page dots under the hero collection: one icon per page, made from a template, with the
/// current page's icon lit.
/// </summary>
public class CollectionScrollPageIconController : MonoBehaviour
{
    public Image pageIconTemplate;
    public Transform iconsContainer;
    public Color activeColor = Color.white;
    public Color inactiveColor = Color.grey;

    private List<Image> pageIcons = new List<Image>();

    /// <summary>
    /// Builds the icons anew for the page count and lights the first page.
    /// </summary>
    public void Initialize(int amountOfPages)
    {
        foreach (Image icon in pageIcons)
        {
            Destroy(icon.gameObject);
        }
        pageIcons.Clear();

        pageIconTemplate.gameObject.SetActive(false);
        for (int i = 0; i < amountOfPages; i++)
        {
            Image icon = Instantiate<Image>(pageIconTemplate);
            icon.transform.SetParent(iconsContainer, false);
            icon.gameObject.SetActive(true);
            pageIcons.Add(icon);
        }

        ActivatePageIcon(0);
    }

    public void ActivatePageIcon(int page)
    {
        for (int i = 0; i < pageIcons.Count; i++)
        {
            pageIcons[i].color = i == page ? activeColor : inactiveColor;
        }
    }
}
