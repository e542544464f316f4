/*
 * Looks up a phone's location from a web service. Numbers in the default country outside the
 * mobile prefixes are skipped without a request, the comma-separated reply is split by position,
 * and a coordinates entry is produced only when the reply's minutes count is below 21.
 */
using System;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Linq;

using ralnotra.Utils.Geo;
using System.Globalization;

namespace ralnotra.Utils.Phone.Providers
{
    public class Echo112PhoneProvider : PhoneDataProvider
    {

        List<string> allowedPrefixes = new List<string>();

        int defaultCountryCode;

        /// <summary>
        /// The service address the phone number is appended to; echo112.com unless set otherwise.
        /// </summary>
        public static string ServiceUrl { get; set; } = "http://www.echo112.com/ajax-user-status/";

        //Im Jahr 2020 gab es folgende ESt-Vorwahlen: 0041 75, 76, 77, 78, 79
        public Echo112PhoneProvider(int providerQuality, string[] normalizedMobilePhonePrefixes = null, int defaultCountryCode = 41) : base(providerQuality)
        {
            // A supplied prefix array replaces the five defaults entirely; an empty array makes
            // every number of the default country be skipped.
            if (!(normalizedMobilePhonePrefixes is null))
            {
                allowedPrefixes.AddRange(normalizedMobilePhonePrefixes);
            }
            else
            {
                allowedPrefixes.Add("+4175");
                allowedPrefixes.Add("+4176");
                allowedPrefixes.Add("+4177");
                allowedPrefixes.Add("+4178");
                allowedPrefixes.Add("+4179");
            }

            this.defaultCountryCode = defaultCountryCode;
        }

        public override IList<PhoneBookEntry> GetEntriesByPhone(string normalizedPhone)
        {

            var output = new List<PhoneBookEntry>();

            // Numbers of other countries are always queried, since the prefix filter applies only
            // under "+" plus the default code.
            if (normalizedPhone.StartsWith("+" + defaultCountryCode.ToString()) && !allowedPrefixes.Any(p => normalizedPhone.StartsWith(p)))
                return output;

            var req = (HttpWebRequest)WebRequest.Create(ServiceUrl + normalizedPhone);
            req.Proxy = System.Net.WebRequest.DefaultWebProxy;

            Stream strIn = null;

            try
            {
                // Any failure to get a response yields an empty list, after the error response is
                // closed if there is one.
                strIn = req.GetResponse().GetResponseStream();
            }
            catch (Exception e)
            {
                (e as WebException)?.Response?.Close();
                return output;
            }

            try
            {
                // Brackets are trimmed and the text is split on commas; fields 0, 2, 3, 4 and 6
                // are read as phone, minutes text, latitude, longitude and accuracy, with decimals
                // parsed in the invariant culture.
                var responseItems = new StreamReader(strIn).ReadToEnd().Trim('[').Trim(']').Split(',');

                var locatedMinutesMatch = Regex.Match(responseItems[2], @"\((?<min>\d+) minutes\)");
                if (locatedMinutesMatch != null && locatedMinutesMatch.Success)
                {
                    int locatedMinutes = int.Parse(locatedMinutesMatch.Groups["min"].Value);
                    // For "(12 minutes)" the entry is added; for "(21 minutes)" or a missing
                    // pattern the list stays empty.
                    if (locatedMinutes < 21)
                    {
                        output.Add(new PhoneBookEntry()
                        {
                            Provider = "Echo112",
                            Type = AddressType.Coordinates,
                            Phone = responseItems[0].Trim().Trim('\"'),
                            Latitude = double.Parse(responseItems[3].Trim(), CultureInfo.InvariantCulture),
                            Longitude = double.Parse(responseItems[4].Trim(), CultureInfo.InvariantCulture),
                            AccuracyMeters = int.Parse(responseItems[6].Trim()),
                            Quality = ProviderQuality,
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                // Parsing errors are rethrown wrapped; PhoneBook turns any such failure into a
                // null result for this provider.
                throw new Exception("Unable to parse results from echo112.com", ex);
            }
            finally { strIn.Close(); }

            return output;
        }
    }

}
