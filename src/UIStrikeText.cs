using UnityEngine;
using UnityEngine.UI;
using System.Text;

/// <summary>
/// Fills its own Text with repeated strike characters, sized once at Start to the parent's Text.
/// </summary>
public class UIStrikeText : MonoBehaviour
{

    //This is the text we wan't the strikeTex to match.
    private Text _textToStrike;
    public Text textToStrike
    {
        get
        {
            if (_textToStrike == null)
            {
                // Expects the Text to strike on the direct parent object.
                _textToStrike = transform.parent.GetComponent<Text>();
            }

            return _textToStrike;
        }
    }

    private Text _strike;
    public Text strike
    {
        get
        {
            if (_strike == null)
            {
                _strike = gameObject.GetComponent<Text>();
            }

            return _strike;
        }
    }

    public string strikeCharacter = "_";

    //This is the extra "_" we wan't to add. Usefull if the character we use is to close to the letters messing up the result.
    public int howManyStrikeCharactersMore = 1;

    public void Start()
    {
        if (textToStrike != null && strike != null)
        {
            // The length is measured in characters, not pixels, so it only lines up with
            // monospace-like fonts. Later text changes are not tracked.
            int lenght = textToStrike.text.Length + howManyStrikeCharactersMore;

            StringBuilder builder = new StringBuilder();

            for (int i = 0; i < lenght; i++)
            {
                builder.Append(strikeCharacter);
            }

            strike.text = builder.ToString();
        }
        else
        {
            Log.Warning("No text to strike with!!! textToStrike: {0}, strike: {1}", textToStrike, strike);
        }

    }
}
