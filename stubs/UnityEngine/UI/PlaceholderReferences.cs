// Part of the Unity engine stand-in: the scene references of the UI components (a toggle's checkmark, a
// scroll view's content, a slider's fill) that the missing scenes would have wired. On a placeholder object
// a missing one is made blank, as the engine does for the project's own fields; on objects the code made
// itself they stay null, as in Unity.
using UnityEngine.StandIn;

namespace UnityEngine.UI
{
    internal static class PlaceholderReferences
    {
        /// <summary>A blank component of type T on a new placeholder child named name, when owner sits on a
        /// placeholder object; otherwise null.</summary>
        internal static T BlankChild<T>(Component owner, string name) where T : Component
        {
            GameObject go = owner != null ? owner.gameObject : null;
            if (go == null || !go.isPlaceholder || !Object.IsAlive(go))
            {
                return null;
            }
            GameObject child = Placeholders.NewPlaceholderObject(name, go);
            if (typeof(Transform).IsAssignableFrom(typeof(T)))
            {
                return child.transformComponent as T;
            }
            return Placeholders.AddBlankComponent(child, typeof(T)) as T;
        }
    }
}
