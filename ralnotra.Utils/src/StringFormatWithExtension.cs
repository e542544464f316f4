/*
 * Formats a string by property names instead of indexes. Each placeholder is rewritten to the next
 * positional index, its value is read from the source object, and the result goes through
 * string.Format.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Web.UI;

namespace ralnotra.Utils
{
    public static class StringFormatWithExtension
    {
        public static string FormatWith(this string format, object source)
        {
            return FormatWith(format, null, source);
        }

        public static string FormatWith(this string format, IFormatProvider provider, object source)
        {
            if (format is null)
                throw new System.ArgumentNullException("format");

            Regex r = new Regex(
              @"(?<start>\{)+(?<property>[\w\.\[\]]+)(?<format>:[^}]+)?(?<end>\})+",
              RegexOptions.Compiled | RegexOptions.CultureInvariant
              | RegexOptions.IgnoreCase);

            List<object> values = new List<object>();
            string rewritten = r.Replace(format, delegate(Match m) {
                Group startGroup = m.Groups["start"];
                Group propertyGroup = m.Groups["property"];
                Group formatGroup = m.Groups["format"];
                Group endGroup = m.Groups["end"];

                // "{0}" stands for the source itself; other names go through DataBinder.Eval, so
                // dotted paths and indexers work. For "{Name} is {Age:D2}" the text becomes "{0}
                // is {1:D2}" with the values Name and Age.
                values.Add((propertyGroup.Value == "0")
                ? source
                            : DataBinder.Eval(source, propertyGroup.Value));

                return new string('{', startGroup.Captures.Count) + (values.Count - 1) + formatGroup.Value + new string('}', endGroup.Captures.Count);
            });

            return string.Format(provider, rewritten, values.ToArray());
        }
    }
}
