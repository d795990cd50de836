// Stands in for HOTween's member access: reads and writes a named public or non-public instance
// property or field of a tween's target by reflection.
using System;
using System.Reflection;

namespace Holoville.HOTween.Core
{
    /// <summary>
    /// Looks the member up once, from the target's own type up through its base types, taking a
    /// property before a field at each level; Get and Set then use whichever it found.
    /// </summary>
    internal class MemberAccess
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        private readonly object target;
        private readonly PropertyInfo property;
        private readonly FieldInfo fieldInfo;

        internal MemberAccess(object target, string name)
        {
            this.target = target;
            if (target == null)
            {
                throw new ArgumentNullException("target", "HOTween: a tween needs a target");
            }
            for (Type t = target.GetType(); t != null && property == null && fieldInfo == null; t = t.BaseType)
            {
                property = t.GetProperty(name, Flags | BindingFlags.DeclaredOnly);
                if (property == null)
                {
                    fieldInfo = t.GetField(name, Flags | BindingFlags.DeclaredOnly);
                }
            }
            if (property == null && fieldInfo == null)
            {
                throw new ArgumentException("HOTween: " + target.GetType().Name + " has no field or property named " + name);
            }
        }

        internal Type MemberType
        {
            get { return property != null ? property.PropertyType : fieldInfo.FieldType; }
        }

        internal object Get()
        {
            return property != null ? property.GetValue(target, null) : fieldInfo.GetValue(target);
        }

        internal void Set(object value)
        {
            if (property != null)
            {
                property.SetValue(target, value, null);
            }
            else
            {
                fieldInfo.SetValue(target, value);
            }
        }
    }
}
