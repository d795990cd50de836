// Stands in for the Facebook SDK for Unity: the answer of an FB call (response text, error text,
// and for a picture request the picture).
using UnityEngine;

public class FBResult
{
    private readonly string text;
    private readonly string error;
    private readonly Texture2D texture;

    public FBResult(string text, string error = null, Texture2D texture = null)
    {
        this.text = text ?? string.Empty;
        this.error = error;
        this.texture = texture;
    }

    /// <summary>The response body (JSON for Graph calls and dialogs).</summary>
    public string Text { get { return text; } }

    /// <summary>Null when the call succeeded.</summary>
    public string Error { get { return error; } }

    public Texture2D Texture { get { return texture; } }
}
