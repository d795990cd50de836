// Part of the Unity engine stand-in: the state that the value types, UI and physics keep between frames
// (the random generator, the 2D contacts and layer matrix, the enabled EventSystems, the layer table, the
// component types that placeholders never make up), so that a new game
// (Runtime.Init, through Engine.Reset) starts from the same state and runs repeat. It also hooks the 2D
// physics step into the frame loop when the assembly loads.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine.StandIn
{
    internal static class PassiveState
    {
#pragma warning disable CA2255 // the engine stand-in is loaded by the start and the tests alike
        [ModuleInitializer]
        internal static void InstallAtLoad()
        {
            if (Runtime.PhysicsStep == null)
            {
                Physics2DWorld.Install();
            }
        }
#pragma warning restore CA2255

        /// <summary>Back to the state at start: Random reseeded with its fixed seed, no 2D contacts, no
        /// EventSystem, the layer table of Unity's built-in layers.</summary>
        internal static void Reset()
        {
            Random.ResetState();
            Physics2DWorld.Reset();
            UnityEngine.EventSystems.EventSystem.ResetState();
            LayerMask.ResetState();
            Placeholders.NeverBlank = new HashSet<Type>();
        }
    }
}
