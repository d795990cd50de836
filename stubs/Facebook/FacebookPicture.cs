// Stands in for the Facebook SDK for Unity: the picture that a Graph picture request answers with
// (the test user has none, so a blank texture of the asked size).
using UnityEngine;

internal static class FacebookPicture
{
    internal static Texture2D Blank(int width, int height)
    {
        return new Texture2D(width, height);
    }
}
