/*
 * Turns free-form phone input into an international "+<code><number>" form. Separators are
 * stripped, a leading "00" becomes "+", and three length-based cases prepend the country code,
 * which falls back to the settable DefaultCountryCode.
 */
using System;

namespace ralnotra.Utils
{
    public static class AddressHelper
    {
        public static int DefaultCountryCode { get; set; }

        static AddressHelper()
        {
            DefaultCountryCode = 41;
        }

        public static string NormalizePhone(string inputPhone, int? countryCode = null)
        {
            if (!countryCode.HasValue) countryCode = DefaultCountryCode;

            if (inputPhone is null) return null;

            var phone = inputPhone.Trim()
                .Replace(" ", "")
                .Replace("-", "")
                .Replace("/", "")
                .Replace("(", "")
                .Replace(")", "");

            if (phone.StartsWith("00"))
            {
                phone = "+" + phone.TrimStart('0');
            }

            // With code 41, "079 123 45 67" strips to "0791234567" (10 chars) and becomes
            // "+41791234567"; a string matching no case is returned only stripped.
            if (phone.Length == 10 && phone.StartsWith("0"))
            {
                phone = "+" + countryCode + phone.TrimStart('0');
            }
            else if (phone.Length == 11 && phone.StartsWith(countryCode.ToString()))
            {
                phone = "+" + phone;
            }
            else if (phone.Length == 13 && phone.Substring(3, 1) == "0")
            {
                phone = "+" + countryCode + phone.Substring(4, 9);
            }

            return phone;
        }
    }
}
