// Part of the Unity engine stand-in: the control API for the start (player/) and the tests, doing what the
// Unity player does around the scripts: paths, the scene table, the frame loop, input. No project file
// uses it.
using System;
using System.Collections.Generic;

namespace UnityEngine.StandIn
{
    public static class Runtime
    {
        /// <summary>Where Debug output goes; standard output when null.</summary>
        public static Action<string> LogSink = delegate(string line) { Console.Out.WriteLine(line); };

        /// <summary>Called once a frame, after LateUpdate (the 2D trigger step).</summary>
        public static Action PhysicsStep;

        /// <summary>Resets the whole engine state (objects, scenes and the scene table, time, input,
        /// coroutines, loaded resources) and sets the paths. LogSink and PhysicsStep stay.</summary>
        public static void Init(string persistentDataPath, string streamingAssetsPath, string resourcesPath)
        {
            Engine.Reset(persistentDataPath, streamingAssetsPath, resourcesPath);
        }

        public static void RegisterScene(string name, params Type[] rootTypes)
        {
            Scenes.Register(name, rootTypes);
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

        public static void RunFrames(int n)
        {
            for (int i = 0; i < n; i++)
            {
                Engine.Frame();
            }
        }

        /// <summary>Runs the frames that make this much game time (60 a second).</summary>
        public static void RunSeconds(float seconds)
        {
            RunFrames(FramesFor(seconds));
        }

        /// <summary>Runs frames until the condition holds (checked before each frame and at the end) or
        /// maxSeconds of game time have passed; tells whether it holds.</summary>
        public static bool RunUntil(Func<bool> condition, float maxSeconds)
        {
            int frames = FramesFor(maxSeconds);
            for (int i = 0; i < frames; i++)
            {
                if (condition())
                {
                    return true;
                }
                Engine.Frame();
            }
            return condition();
        }

        private static int FramesFor(float seconds)
        {
            return Math.Max(0, (int)Math.Ceiling(seconds * 60.0 - 1e-3));
        }

        /// <summary>Input.GetKeyDown sees the key during the next frame only.</summary>
        public static void PressKey(KeyCode key)
        {
            Engine.KeysPressedForNextFrame.Add(key);
        }

        /// <summary>The touches that Input reports from now on (none by default).</summary>
        public static void SetTouches(params Touch[] touches)
        {
            Engine.Touches = touches ?? new Touch[0];
        }

        /// <summary>The application going to the background (true) or coming back (false): every running
        /// script gets OnApplicationPause(paused) and OnApplicationFocus(!paused).</summary>
        public static void SetPaused(bool paused)
        {
            Engine.Broadcast("OnApplicationPause", paused);
            Engine.Broadcast("OnApplicationFocus", !paused);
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

        public static int FrameCount
        {
            get { return Engine.FrameCount; }
        }
    }
}
