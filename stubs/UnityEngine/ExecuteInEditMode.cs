// Stand-in for UnityEngine.ExecuteInEditMode (Unity engine): marks a script that also runs in the editor;
// there is no editor here, so it has no effect.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }
}
