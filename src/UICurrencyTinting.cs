/*
 * Tints the Image on the same object to match a currency. Setting currency stores the value, looks
 * up the Image if none is cached yet, then applies the preset color for that currency.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICurrencyTinting : MonoBehaviour
{
    public Color tokenColor = new Color(255f, 154f, 11f,255f);
    public Color heartColor = new Color(190f, 1f, 72f, 255f);
    public Color ticketColor = new Color(159f, 94f, 241f, 255f);
    public Color gemColor = new Color(0f, 224f, 225f, 255f);
    public Color coinColor = new Color( 255f, 202f, 0f, 255f);

    /// <summary>
    /// Typed as a Graphic, but filled only from an Image component.
    /// </summary>
    private UnityEngine.UI.Graphic currentGraphic;
    private Currency _currency;
    public Currency currency
    {
        set
        {
            // The value is stored even when no Image is found, so the getter still reports it.
            _currency = value;

            // The lookup result is cached; if no Image exists, the lookup is retried on every
            // later set.
            if (currentGraphic == null)
            {
                currentGraphic = gameObject.GetComponent<UnityEngine.UI.Image>();
            }

            //even if the graphic has been acquired, it can be null
            if (currentGraphic != null)
            {
                // NUKE has no preset and falls to the default case, leaving the current color
                // unchanged.
                switch (_currency)
                {
                    case Currency.TOKEN:
                        currentGraphic.color = tokenColor;
                        break;
                    case Currency.HEART:
                        currentGraphic.color = heartColor;
                        break;
                    case Currency.TICKET:
                        currentGraphic.color = ticketColor;
                        break;
                    case Currency.GEM:
                        currentGraphic.color = gemColor;
                        break;
                    case Currency.COIN:
                        currentGraphic.color = coinColor;
                        break;
                    default:
                        break;
                }
            }
        }
        get { return _currency; }
    }
}
