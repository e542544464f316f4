/*
 * Holds one phone lookup result as plain auto-properties with no logic: the provider's contact
 * details, then the address and position fields, and it implements IAddressCore.
 */
using ralnotra.Utils.Geo;

namespace ralnotra.Utils.Phone
{
    /// <summary>
    /// One entry found by a phone data provider: who answers a number and where.
    /// </summary>
    public class PhoneBookEntry : IAddressCore
    {
        public string Provider { get; set; }
        public int Quality { get; set; }
        public PhoneEntryType EntryType { get; set; }
        public string Phone { get; set; }
        public string Name { get; set; }
        public string FirstName { get; set; }
        public string EMail { get; set; }
        public string Website { get; set; }

        public AddressType Type { get; set; }
        public string RegionName { get; set; }
        public string StreetName { get; set; }
        public string HouseNumber { get; set; }
        public string ZipCode { get; set; }
        public string CityName { get; set; }
        public string CountryName { get; set; }
        /// <summary>
        /// Latitude and Longitude are 0 until set, so these fields alone cannot tell an unset
        /// position from the point 0,0.
        /// </summary>
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public int AccuracyMeters { get; set; }
    }
}
