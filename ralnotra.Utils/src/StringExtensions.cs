/*
 * String helpers for loose name matching. One tests whether two strings share a whole word,
 * ignoring case; the other folds a fixed set of accented vowels to plain letters and by default
 * lowercases the result.
 */
using System;
using System.Linq;
using System.Text;

namespace ralnotra.Utils
{
    public static class StringExtensions
    {
        public static bool SharesWordsWith(this string a, string otherString)
        {
            // Only the other string is also split on hyphens: "Anna Maria" against "maria-luisa"
            // shares "maria" and returns true, but "Maria-Luisa" against "maria" does not.
            var myNames = from i in a.Split(' ') select i.ToLower();
            var otherNames = from i in otherString.Split(' ', '-') select i.ToLower();

            return (myNames.Intersect(otherNames).Count() > 0);
        }

        public static string ForEasySearch(this string a, bool toLower = true)
        {
            if (a is null) return null;
            StringBuilder sb = new StringBuilder(a);
            sb.Replace('á', 'a');
            sb.Replace('à', 'a');
            sb.Replace('Á', 'A');
            sb.Replace('À', 'A');
            sb.Replace('ä', 'a');
            sb.Replace('Ä', 'A');

            sb.Replace('é', 'e');
            sb.Replace('ê', 'e');
            sb.Replace('è', 'e');
            sb.Replace('É', 'E');
            sb.Replace('Ê', 'E');
            sb.Replace('È', 'E');

            sb.Replace('î', 'i');
            sb.Replace('Î', 'I');

            sb.Replace('ô', 'o');
            sb.Replace('ö', 'o');
            sb.Replace('Ö', 'O');
            sb.Replace('Ô', 'O');

            sb.Replace('û', 'u');
            sb.Replace('Û', 'U');
            sb.Replace('ù', 'u');
            sb.Replace('ú', 'u');
            sb.Replace('ü', 'u');
            sb.Replace('Ü', 'U');

            // Letters outside the list, such as ç or ñ, are kept; "Zürich" becomes "zurich".
            return toLower ? sb.ToString().ToLower() : sb.ToString();
        }
    }
}
