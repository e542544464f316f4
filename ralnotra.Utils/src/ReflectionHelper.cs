/*
 * Reflection helpers that fetch a single attribute from a member, test for an attribute, read an
 * enum value's DescriptionAttribute with the value's name as fallback, and check in debug builds
 * that a type has a named public property.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq.Expressions;
using System.Reflection;

namespace ralnotra.Utils
{
    public static class ReflectionHelper
    {
        public static T GetSingleAttribute<T>(MemberInfo memberInfo)
            where T : Attribute
        {
            Attribute att = Attribute.GetCustomAttribute(memberInfo, typeof(T));
            // The type check returns null instead of throwing when no attribute of T is found.
            return (att is T) ? (T)att : default(T);
        }

        public static bool HasAttribute<T>(MemberInfo memberInfo)
          where T : Attribute
        {
            return Attribute.GetCustomAttribute(memberInfo, typeof(T)) != null;
        }


        public static string GetEnumDescription(Enum value)
        {
            DescriptionAttribute attribute = GetSingleAttribute<DescriptionAttribute>(value.GetType().GetField(value.ToString()));
            return (attribute != null) ? attribute.Description : value.ToString();
        }

        [DebuggerStepThrough]
        [Conditional("DEBUG")]
        public static void EnsurePropertyName(Type type, string propertyName)
        {
            // The name lookup is case-sensitive; calls compiled without DEBUG are removed
            // entirely.
            if (type.GetProperty(propertyName) == null)
                throw new ArgumentException(string.Format("The property '{0}' does not exist in '{1}'.", propertyName, type.FullName));
        }

    }
}
