using System;
using System.Linq;

namespace ralnotra.Utils.Helpers
{
    public static class StringUtils
    {
        public static bool ContainsLetters(this string input)
        {
            foreach (char c in input)
            {
                if (Char.IsLetter(c)) { return true; }
            }
            return false;
        }

        public static bool ContainsDigits(this string input)
        {
            foreach (char c in input)
            {
                if (Char.IsDigit(c)) { return true; }
            }
            return false;
        }

        public static string AvoidNull(this string input)
        {
            if (input is null) return string.Empty;
            return input;
        }

        public static bool AvoidNullableBool(this bool? input)
        {
            if (!input.HasValue) return false;
            if (input is bool && input == true) return true;
            return false;
        }

        /// <summary>
        /// Checks whether a string contains any of a set of strings.
        /// </summary>
        /// <param name="input"></param>
        /// <param name="checks"></param>
        /// <returns></returns>
        public static bool ContainsAnyOf(this string input, params string[] checks)
        {
            foreach (string c in checks)
            {
                if (input.Contains(c)) { return true; }
            }
            return false;
        }

        /// <summary>
        /// Removes a whitespace of a string, puts it into lower case and returns it
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static string Comparison(this string input)
        {
            return input.AvoidNull().Trim().ToLower();
        }

        /// <summary>
        /// Removes some whitespaces of a string and returns it.
        /// Does NOT put the string into a lower case.
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static string PrepareForImport(this string input)
        {
            return input.AvoidNull().Trim();
        }
    }
}
