/*
 * Static lookup of the visual mode for a scene change and of the scenes that reset back history.
 * GetTransitionMode tries the exact from-to pair, then an entry for the destination alone, then
 * falls back to EMPTY. ClearHistory is read by SceneTransitionManager after each load.
 */
using System;
using System.Collections.Generic;

public class SceneTransitionRegistry
{

    public enum TransitionInfoEnum { _NULL, EMPTY, CURTAIN,LONGCURTAIN }

    private static Dictionary<string, TransitionInfoEnum> TransitionsRegistry;

    static SceneTransitionRegistry()
    {
        // Built in a local that shadows the static field and is only published on the last line.
        Dictionary<string, TransitionInfoEnum> TransitionsRegistry = new Dictionary<string, TransitionInfoEnum>();

        TransitionsRegistry.Add(GetKey(SceneRegistry._NULL, SceneRegistry.SplashScene), TransitionInfoEnum.EMPTY);
        TransitionsRegistry.Add(GetKey(SceneRegistry._NULL, SceneRegistry.MainMenuScene), TransitionInfoEnum.CURTAIN);

        TransitionsRegistry.Add(GetKey(SceneRegistry.MainMenuScene, SceneRegistry.DeckScene), TransitionInfoEnum.CURTAIN);
        TransitionsRegistry.Add(GetKey(SceneRegistry.DeckScene, SceneRegistry.MainMenuScene), TransitionInfoEnum.CURTAIN);

        TransitionsRegistry.Add(GetKey(SceneRegistry.WorldMapScene, SceneRegistry.MiniGameScene), TransitionInfoEnum.LONGCURTAIN);
        TransitionsRegistry.Add(GetKey(SceneRegistry._NULL, SceneRegistry.WorldMapScene), TransitionInfoEnum.CURTAIN);
        TransitionsRegistry.Add(GetKey(SceneRegistry.WorldMapScene, SceneRegistry.MissionMapScene), TransitionInfoEnum.CURTAIN);
        TransitionsRegistry.Add(GetKey(SceneRegistry.MissionMapScene, SceneRegistry.WorldMapScene), TransitionInfoEnum.CURTAIN);

        SceneTransitionRegistry.TransitionsRegistry = TransitionsRegistry;
    }

    private static SceneRegistry[] HistoryCleanersScenes = new SceneRegistry[]
        {
            SceneRegistry.SplashScene, SceneRegistry.MainMenuScene, SceneRegistry.MiniGameScene, SceneRegistry.WorldMapScene, SceneRegistry.MissionMapScene
        };
    
    public static bool ClearHistory(SceneRegistry scn)
    {
        // A linear search of HistoryCleanersScenes; any scene not listed keeps its history.
        return IsInSceneArray(HistoryCleanersScenes, scn);
    }

    private static bool IsInSceneArray(SceneRegistry[] array, SceneRegistry scene)
    {
        if (array == null || array.Length == 0)
        {
            return false;
        }

        for (int i = 0; i < array.Length; i++)
        {
            if (scene == array[i])
            {
                return true;
            }
        }

        return false;
    }

    private static string GetKey(SceneRegistry sc1, SceneRegistry sc2)
    {
        // _NULL becomes an empty prefix, so an entry that ignores the source is keyed by the
        // destination name alone; (_NULL, MainMenuScene) gives the key MainMenuScene.
        string leftSc = sc1 == SceneRegistry._NULL ? String.Empty : sc1.ToString();
        string rightSc = sc2.ToString();
        return leftSc + rightSc;
    }

    public static TransitionInfoEnum GetTransitionMode(SceneRegistry sceneFrom, SceneRegistry sceneTo)
    {
        TransitionInfoEnum tState = TransitionInfoEnum._NULL;
        // DeckScene to WorldMapScene has no pair entry, so the destination-only key WorldMapScene
        // gives CURTAIN. WorldMapScene to MiniGameScene matches its pair and gives LONGCURTAIN.
        // DeckScene to MiniGameScene finds neither and gives EMPTY.
        if (TransitionsRegistry.TryGetValue(GetKey(sceneFrom, sceneTo), out tState))
        {
            return tState;
        }
        else if (TransitionsRegistry.TryGetValue(GetKey(SceneRegistry._NULL, sceneTo), out tState))
        {
            return tState;
        }

        return TransitionInfoEnum.EMPTY;
    }
}
