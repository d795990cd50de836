// Part of the Unity engine stand-in: calls a script's message methods (Awake, Start, Update,
// OnTriggerEnter2D, ...) by name, as Unity does, whatever their visibility. An exception thrown by one
// is printed and the frame goes on.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.StandIn
{
    internal static class Messages
    {
        private static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>The method of that name that Unity would call: the most derived declaration,
        /// public or not, taking argCount arguments (or none).</summary>
        internal static MethodInfo Find(Type type, string name, int argCount)
        {
            (Type, string, int) key = (type, name, argCount);
            MethodInfo found;
            if (cache.TryGetValue(key, out found))
            {
                return found;
            }
            found = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object) && found == null; t = t.BaseType)
            {
                MethodInfo exact = null;
                MethodInfo withoutArgs = null;
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition)
                    {
                        continue;
                    }
                    int count = m.GetParameters().Length;
                    if (count == argCount)
                    {
                        exact = m;
                    }
                    else if (count == 0)
                    {
                        withoutArgs = m;
                    }
                }
                found = exact ?? withoutArgs;
            }
            cache[key] = found;
            return found;
        }

        internal static bool Has(Type type, string name)
        {
            return Find(type, name, 0) != null;
        }

        /// <summary>Calls the message method if the script has one; returns what it returned.</summary>
        internal static object Send(Component target, string name, params object[] args)
        {
            MethodInfo m = Find(target.GetType(), name, args == null ? 0 : args.Length);
            if (m == null)
            {
                return null;
            }
            object[] callArgs = m.GetParameters().Length == 0 ? null : args;
            try
            {
                return m.Invoke(target, callArgs);
            }
            catch (Exception e)
            {
                Engine.LogException(e);
            }
            return null;
        }
    }
}
