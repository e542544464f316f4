/*
 * Queries a phone directory API for a number, requires HTTP 200, parses the XML reply and maps
 * each "entry" element's children to a PhoneBookEntry. Elements are matched by local name, so
 * namespaces do not matter. Entries that fail to map are skipped, while connection and status
 * failures throw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ralnotra.Utils.Geo;
using ralnotra.Utils.Helpers;

namespace ralnotra.Utils.Phone.Providers
{
    public class SearchCHPhoneProvider : PhoneDataProvider
    {
        /// <summary>
        /// {0} receives the escaped phone and {1} the API key; UrlScheme starts from this value and
        /// may be replaced.
        /// </summary>
        private const string urlScheme = "http://tel.search.ch/api/?was={0}&key={1}";

        private string _ApiKey;

        /// <summary>
        /// The service address ({0} the phone, {1} the key); tel.search.ch unless set otherwise.
        /// </summary>
        public static string UrlScheme { get; set; } = urlScheme;

        public SearchCHPhoneProvider(int providerQuality, string apiKey) : base(providerQuality)
        {
            _ApiKey = apiKey;
        }


        /// <summary>
        /// Gets entries by phone from tel.search.ch
        /// </summary>
        /// <param name="normalizedPhone">Normalized phone (+41xy... format).</param>
        /// <returns></returns>
        public override IList<PhoneBookEntry> GetEntriesByPhone(string normalizedPhone)
        {
            var output = new List<PhoneBookEntry>();

            int status;
            // Escaping encodes the leading "+" so the query does not read it as a space.
            string dataResult = Downloader.DownloadString(string.Format(UrlScheme,
                               Uri.EscapeDataString(normalizedPhone), _ApiKey), out status);

            // Downloader reports status 0 when no response arrived, so network failures also raise
            // here, with the code in the message.
            if (status != 200)
            {
                throw new ApplicationException("Error connecting to tel.search.ch API. HTTP Result: " + status);
            }

            var doc = XDocument.Parse(dataResult);

            // Only direct children of the root are scanned, and elements with other names are
            // ignored.
            foreach (var el in doc.Root.Elements().Where(n => n.Name.LocalName == "entry"))
            {
                var pbEntry = new PhoneBookEntry();
                pbEntry.Provider = "tel.search.ch";
                try
                {
                    var typeEl = el.Elements().FirstOrDefault(n => n.Name.LocalName == "type");
                    // Enum.Parse here is case-sensitive and throws for an unknown type, which
                    // sends the whole entry to the catch and skips it.
                    if (typeEl != null) { pbEntry.EntryType = (PhoneEntryType)Enum.Parse(typeof(PhoneEntryType), typeEl.Value); }

                    var nameEl = el.Elements().FirstOrDefault(n => n.Name.LocalName == "name");
                    if (nameEl != null) { pbEntry.Name = nameEl.Value; }

                    var maidenEl = el.Elements().FirstOrDefault(n => n.Name.LocalName == "maidenname");
                    // With name "Muster" and maiden name "Beispiel" the stored name becomes
                    // "Muster (-Beispiel)"; without a name element it starts with " (-".
                    if (maidenEl != null) { pbEntry.Name = pbEntry.Name + " (-" + maidenEl.Value + ")"; }

                    var fnameEl = el.Elements().FirstOrDefault(n => n.Name.LocalName == "firstname");
                    if (fnameEl != null) { pbEntry.FirstName = fnameEl.Value; }

                    var cityEl = el.Elements().FirstOrDefault(n => n.Name.LocalName == "city");
                    if (cityEl != null) { pbEntry.CityName = cityEl.Value; }

                    var zipEl = el.Elements().FirstOrDefault(n => n.Name.LocalName == "zip");
                    if (zipEl != null) { pbEntry.ZipCode = zipEl.Value; }

                    var streetEl = el.Elements().FirstOrDefault(n => n.Name.LocalName == "street");
                    if (streetEl != null) { pbEntry.StreetName = streetEl.Value; }

                    var streetNoEl = el.Elements().FirstOrDefault(n => n.Name.LocalName == "streetno");
                    if (streetNoEl != null) { pbEntry.HouseNumber = streetNoEl.Value; }

                    var phoneEl = el.Elements().FirstOrDefault(n => n.Name.LocalName == "phone");
                    if (phoneEl != null) { pbEntry.Phone = phoneEl.Value; }

                    // Email and website both come from "extra" elements, told apart by their type
                    // attribute; the first match of each wins.
                    var mailEl = el.Elements().FirstOrDefault(n => n.Name.LocalName == "extra" && n.Attribute("type") != null && n.Attribute("type").Value == "email");
                    if (mailEl != null) { pbEntry.EMail = mailEl.Value; }

                    var websiteEl = el.Elements().FirstOrDefault(n => n.Name.LocalName == "extra" && n.Attribute("type") != null && n.Attribute("type").Value == "website");
                    if (websiteEl != null) { pbEntry.Website = websiteEl.Value; }
                    // Fields whose elements are missing keep their defaults, while country and
                    // quality are set on every entry.
                    pbEntry.CountryName = "Schweiz";

                    pbEntry.Quality = ProviderQuality;

                    output.Add(pbEntry);
                }
                catch
                {
                    continue;
                }

            }
            return output;

        }
    }
}
