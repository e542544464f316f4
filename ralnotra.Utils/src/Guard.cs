/*
 * Argument checks that throw the standard argument exceptions; the null and empty checks, like the
 * property-name check they delegate to, are Conditional("DEBUG"), so calls compiled without DEBUG
 * vanish and nothing is checked.
 */
using System;
using System.Diagnostics;

namespace ralnotra.Utils
{
    public static class Guard
    {
        [DebuggerStepThrough]
        [Conditional("DEBUG")]
        public static void ArgumentNotNull(object value, string propertyName)
        {
            if (value == null)
            {
                throw new ArgumentNullException(propertyName);
            }
        }

        [DebuggerStepThrough]
        [Conditional("DEBUG")]
        public static void ArgumentNotNullOrEmpty(string value, string propertyName)
        {
            if (value == null) throw new ArgumentNullException(propertyName);
            // A whitespace-only string passes; only the exact empty string is rejected.
            if (value == string.Empty)
            {
                throw new ArgumentException(string.Format("String.Empty is not a valid value for '{0}'.", propertyName));
            }
        }

        public static void ArgumentValidPropertyName<T>(string propertyName)
        {
            ReflectionHelper.EnsurePropertyName(typeof(T), propertyName);
        }

    }
}
