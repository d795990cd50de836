// Part of the Unity engine stand-in: the control API for the start (player/) and the tests, doing what the
// Unity player does around the scripts: paths, the scene table, the frame loop, input. No project file
// uses it.
using System;
using System.Collections.Generic;

namespace UnityEngine.StandIn
{
    public static class Runtime
    {
        /// <summary>Resets the whole engine state (objects, scenes and the scene table, time, input,
        /// coroutines, loaded resources) and sets the paths.</summary>
        public static void Init(string persistentDataPath, string streamingAssetsPath, string resourcesPath)
        {
            Engine.Reset(persistentDataPath, streamingAssetsPath, resourcesPath);
        }

        /// <summary>A scene whose roots come with settings ("field=value ...", one per root, null for
        /// none), set as the scene's content would (see Scenes).</summary>
        public static void RegisterScene(string name, Type[] rootTypes, string[] rootSettings)
        {
            Scenes.Register(name, rootTypes, rootSettings);
        }

        /// <summary>The project's 2D layer collision matrix: colliders on these two layers never touch
        /// (or touch again, with ignore false). Runtime.Init clears it (all layers collide).</summary>
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            Physics2DWorld.IgnoreLayerCollision(layer1, layer2, ignore);
        }

        /// <summary>A component type that the project's missing content never holds: a placeholder answers
        /// GetComponent for it with null instead of a blank one. Runtime.Init clears the list.</summary>
        public static void NeverBlank(Type componentType)
        {
            Placeholders.NeverBlank.Add(componentType);
        }

        /// <summary>Loads a scene alone (objects not kept by DontDestroyOnLoad go); its objects live at
        /// once, and Start runs in the next frame.</summary>
        public static void LoadScene(string name)
        {
            Scenes.LoadSingle(name);
        }

        /// <summary>One frame: pending loads, Start, FixedUpdate, coroutines, Update, LateUpdate, the
        /// physics step, end-of-frame coroutines, destroys.</summary>
        public static void Frame()
        {
            Engine.Frame();
        }

        /// <summary>Input.GetKeyDown sees the key during the next frame only.</summary>
        public static void PressKey(KeyCode key)
        {
            Engine.KeysPressedForNextFrame.Add(key);
        }

        /// <summary>The first live component of this type (or a subclass) on an object active in the
        /// hierarchy; null if none. Objects that the code copies with Instantiate (a prefab or template
        /// placeholder) come only when nothing else is found: the player sees and taps the copies.</summary>
        public static Object FindObject(Type type)
        {
            return Engine.FindObjectOfType(type, true) ?? Engine.FindObjectOfType(type);
        }

        public static IList<string> LoadedScenes
        {
            get { return Scenes.LoadedNames(); }
        }

        public static bool QuitRequested
        {
            get { return Engine.QuitRequested; }
        }
    }
}
