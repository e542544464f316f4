/*
 * Reads enum metadata by reflection: the attribute lookup finds the member named by the value's
 * ToString, the display name prefers a DisplayNameAttribute over the member name, and TryParse
 * accepts only exact member names, ignoring case.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Reflection;

namespace ralnotra.Utils
{
    public static class EnumExtensions
    {
        public static TAttribute GetAttribute<TAttribute>(this Enum enumValue)
                where TAttribute : Attribute
        {
            // A value that names no single member, such as an undefined number, finds no member,
            // so the null-conditional chain returns null.
            return enumValue.GetType()
                            .GetMember(enumValue.ToString())
                            .FirstOrDefault()?
                            .GetCustomAttributes(false)
                            .OfType<TAttribute>()
                            .FirstOrDefault();
        }

        public static string GetDisplayName(this Enum enumValue)
        {
            var attr = GetAttribute<DisplayNameAttribute>(enumValue);
            if (attr != null)
            {
                return attr.DisplayName;
            }
            else
            {
                return Enum.GetName(enumValue.GetType(), enumValue);
            }
        }

        public static bool TryParse(Type enumType, string value, out object result)
        {
            // Because names are checked first, numeric strings like "2" and comma lists return
            // false, although Enum.Parse alone would accept them.
            if (enumType.GetEnumNames().Any(x => x.Equals(value, StringComparison.InvariantCultureIgnoreCase)))
            {

                result = Enum.Parse(enumType, value, true);
                return true;
            }
            result = null;
            return false;
        }

    }
}
