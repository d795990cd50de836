// Stand-in for UnityEngine.SerializeField (Unity engine): marks a non-public field as serialized, so the
// engine copies it on Instantiate and fills it with a placeholder when it is missing.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }
}
