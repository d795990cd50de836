// Part of the Unity engine stand-in: the state that the value types, UI and physics keep between frames
// (the random generator, the 2D contacts and layer matrix, the enabled EventSystems, the layer table, the
// component types that placeholders never make up), so that a new game
// (Runtime.Init, through Engine.Reset) starts from the same state and runs repeat.
using System;
using System.Collections.Generic;

namespace UnityEngine.StandIn
{
    internal static class PassiveState
    {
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
