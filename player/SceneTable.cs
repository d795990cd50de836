// The scene table that the start registers: scene name to the scene's root controller types
// (by name, so a scene whose controller is not in the build yet only warns).
using System.Collections.Generic;

public static class SceneTable
{
    public static readonly Dictionary<string, string[]> Scenes = new Dictionary<string, string[]>
    {
        { "SplashScene", new[] { "SplashSceneController" } },
        { "InfoTestPopup", new[] { "InfoTestPopupController" } },
    };
}
