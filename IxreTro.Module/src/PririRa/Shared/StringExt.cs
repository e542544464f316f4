/*
 * Maps enum values to German display texts and supplies small string helpers. EnumMapper keeps
 * key/text arrays: GetEnumMap finds the registered array whose element type matches T,
 * GetDisplayName looks up one key's text in it, and FlagsToEnumValues expands an int bitmask into
 * enum members. StringExt truncates, repeats, appends and joins strings, skipping null or empty
 * parts when appending and joining.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace PririRa.Shared
{
    public static class EnumMapper
    {

        /// <summary>
        /// Registry scanned by GetEnumMap; RissklasseMapShort is not in it, so it is reached only
        /// by passing it as useEnumMap.
        /// </summary>
        private static object[] maps;
        static EnumMapper()
        {


            // Static field initializers run before this body, so the three arrays are already
            // built when they are collected here.
            maps = new object[]
            {
                rissklasseComboMap,
                ausrichtungComboMap,
                mapUntersuchungsgegenstand
            };
        }

        
        /// <summary>
        /// Rissklasse texts with crack-width ranges; Unspecified maps to an empty string.
        /// </summary>
        private static KeyValuePair<Rissklasse, string>[] rissklasseComboMap = new KeyValuePair<Rissklasse, string>[]{
            new KeyValuePair<Rissklasse, string>(Rissklasse.Unspecified, ""),
            new KeyValuePair<Rissklasse, string>(Rissklasse.Fein, "Feine Risse (≤ 0.2 mm)"),
            new KeyValuePair<Rissklasse, string>(Rissklasse.Mittel, "Mittlere Risse (0.2 - 1 mm)"),
            new KeyValuePair<Rissklasse, string>(Rissklasse.Breit, "Breite Risse (1 - 3 mm)"),
            new KeyValuePair<Rissklasse, string>(Rissklasse.Klaffend, "Klaffende Risse (≥ 3 mm)"),
            new KeyValuePair<Rissklasse, string>(Rissklasse.Uebrig, "Übrige Schäden"),
        };

        /// <summary>
        /// Alternative texts for the same Rissklasse keys; Unspecified shows "(Freitext)" here.
        /// </summary>
        public static KeyValuePair<Rissklasse, string>[] RissklasseMapShort = new KeyValuePair<Rissklasse, string>[]{
            new KeyValuePair<Rissklasse, string>(Rissklasse.Unspecified, "(Freitext)"),
            new KeyValuePair<Rissklasse, string>(Rissklasse.Fein, "Feine Risse"),
            new KeyValuePair<Rissklasse, string>(Rissklasse.Mittel, "Verfärbungen/Flecken"),
            new KeyValuePair<Rissklasse, string>(Rissklasse.Breit, "Starke Risse"),
            new KeyValuePair<Rissklasse, string>(Rissklasse.Klaffend, "Feuchtigkeit"),
            new KeyValuePair<Rissklasse, string>(Rissklasse.Uebrig, "Putz-/Farbabblätterungen"),
         };

        private static KeyValuePair<Ausrichtung, string>[] ausrichtungComboMap = new KeyValuePair<Ausrichtung, string>[]{
            new KeyValuePair<Ausrichtung, string>(Ausrichtung.Unspecified, ""),
            new KeyValuePair<Ausrichtung, string>(Ausrichtung.Nord, "Nord"),
            new KeyValuePair<Ausrichtung, string>(Ausrichtung.Süd, "Süd"),
            new KeyValuePair<Ausrichtung, string>(Ausrichtung.Ost, "Ost"),
            new KeyValuePair<Ausrichtung, string>(Ausrichtung.West, "West"),
        };

        private static KeyValuePair<Untersuchungsgegenstand, string>[] mapUntersuchungsgegenstand = new KeyValuePair<Untersuchungsgegenstand, string>[] {
            new KeyValuePair<Untersuchungsgegenstand,string>(Untersuchungsgegenstand.Erschuetterungen, "Erschütterungen"),
            new KeyValuePair<Untersuchungsgegenstand,string>(Untersuchungsgegenstand.Risse, "Risse"),
            new KeyValuePair<Untersuchungsgegenstand,string>(Untersuchungsgegenstand.Verschmutzungsgrad, "Verschmutzungsgrad"),
            new KeyValuePair<Untersuchungsgegenstand,string>(Untersuchungsgegenstand.Fahrspuren, "Fahrspuren"),
            new KeyValuePair<Untersuchungsgegenstand,string>(Untersuchungsgegenstand.Schaeden, "Schäden"),
            new KeyValuePair<Untersuchungsgegenstand,string>(Untersuchungsgegenstand.Allgemein, "Allgemein"),
            new KeyValuePair<Untersuchungsgegenstand,string>(Untersuchungsgegenstand.Feuchtigkeit, "Feuchtigkeit"),
            new KeyValuePair<Untersuchungsgegenstand,string>(Untersuchungsgegenstand.Setzungen, "Setzungen"),
            new KeyValuePair<Untersuchungsgegenstand,string>(Untersuchungsgegenstand.Andere, "Andere"),
            new KeyValuePair<Untersuchungsgegenstand,string>(Untersuchungsgegenstand.Andere2, "Andere2"),
        };

        /// <summary>
        /// Returns the first registered array whose runtime type is exactly KeyValuePair&lt;T,
        /// string&gt;[], or null if T has none, e.g. GetEnumMap&lt;Ausrichtung&gt;() returns
        /// ausrichtungComboMap.
        /// </summary>
        public static KeyValuePair<T, string>[] GetEnumMap<T>()
        {
            foreach (var e in maps)
            {
                if (e.GetType() == typeof(KeyValuePair<T, string>[])) return (KeyValuePair<T, string>[])e;
            }
            return null;
        }

        public static string GetDisplayName<T>(T enumKey, KeyValuePair<T, string>[] useEnumMap = null)
        {
            // An explicit map wins; if none is given and T has no registered map, l is null and
            // the FirstOrDefault call throws ArgumentNullException.
            var l = useEnumMap ?? GetEnumMap<T>();
            var e = l.FirstOrDefault(kvp => kvp.Key.Equals(enumKey));
            // A missing key yields default(KeyValuePair), with a default key and null text, which
            // maps to ""; e.g. Ausrichtung.Nord gives "Nord", a key absent from the map gives "".
            if (e.Equals(default(KeyValuePair<T, string>))) return "";
            else return l.FirstOrDefault(kvp => kvp.Key.Equals(enumKey)).Value;
        }

        /// <summary>
        /// Parses int as flags and maps them to enum values.
        /// </summary>
        public static T[] FlagsToEnumValues<T>(this int flags)
        {
            var hs = new List<T>();

            // Boxes each defined member's int value, so each set bit can be matched against
            // defined members; Contains compares boxed ints by value.
            var vals = ((T[])(Enum.GetValues(typeof(T)))).Select((t) => Convert.ChangeType(t, typeof(int))).ToArray();

            // Tests the twelve bits 1, 2, 4 … 2048; higher bits are ignored.
            for (int i = 1; i < 4096; i <<= 1)
            {
                if ((flags & i) != 0)
                {
                    // Only bits equal to a defined member are returned, in ascending order; e.g.
                    // flags 5 with members 1, 2, 4 yields the members for 1 and 4, and a set bit
                    // with no member is dropped.
                    if (vals.Contains(i)) hs.Add((T)Enum.ToObject(typeof(T), i));
                }


            }
            return hs.ToArray();
            
        }

        



    }

    public static class StringExt
    {
        /// <summary>
        /// Truncate the given string after n chars.
        /// </summary>
        /// <returns>The string truncated after n chars.</returns>
        public static string Truncate(this string s, int n)
        {
            // Strings of length n or shorter come back unchanged; a negative n falls through to
            // Substring, which throws.
            if (s.Length <= n)
            {
                return s;
            }

            // E.g. "Protokoll".Truncate(4) gives "Prot".
            return s.Substring(0, n);
        }

        ///<summary> Repeats a string n-times </summary>
        
        public static string Replicate(this string s, int n)
        {
            var sb = new StringBuilder();
            // The post-decrement appends s exactly n times; zero or negative n gives "", and
            // "ab".Replicate(3) gives "ababab".
            while (n-- > 0)
            {
                sb.Append(s);
            }

            return sb.ToString();
        }

        public static string AppendIfNotNullOrEmpty(this string s, string r)
        {
            // Adds a single space and r only when r has content, e.g. "Nord" and "2" give "Nord
            // 2"; a null s becomes empty in the format, giving " 2".
            if (!string.IsNullOrEmpty(r)) return string.Format("{0} {1}", s, r);
            return s;
        }

        private static void AddIfNotNullOrEmpty(List<string> list, string s)
        {
            if (!string.IsNullOrEmpty(s)) list.Add(s);
        }

        /// <summary>
        /// Concatenates a number of non-empty strings using a delimiter.
        /// </summary>
        public static string ConcatWithDelimiter(this IEnumerable<string> strings, string delimiter = " – ", string defaultString = "")
        {
            List<string> l = new List<string>();
            // Null and empty items are skipped, so no doubled delimiters appear.
            foreach (var s in strings) AddIfNotNullOrEmpty(l, s);
            string result = string.Join(delimiter, l.ToArray());
            // When nothing survives, defaultString is returned, e.g. {"a", null, "", "b"} gives "a
            // – b", while {null, ""} gives the default.
            if (string.IsNullOrEmpty(result)) return defaultString;

            return result;


        }
    }
}
