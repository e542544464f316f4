/*
 * Extension methods for IAddressCore that copy one address into another, rate how complete an
 * address is, and format it as one line of text. ToSingleLine calls GetDefinitionLevel to choose
 * which fields to print. When the target is an IAddress, AssignFrom wraps all its writes in paired
 * Begin/End update calls.
 */
using System;
using System.Drawing;
using System.Globalization;

namespace ralnotra.Utils.Geo
{
    public static class IAddressExtensions
    {
        /// <summary>
        /// Copies type, address fields and coordinates from source to dest. Reliability, additional
        /// info and image are copied only when both sides are IAddress.
        /// </summary>
        public static void AssignFrom(this IAddressCore dest, IAddressCore source)
        {
            // Opens address and coordinate updates here; the finally block closes them in reverse
            // order, even if a setter throws.
            if (dest is IAddress)
            {
                (dest as IAddress).BeginUpdateAddress(); 
                (dest as IAddress).BeginUpdateCoordinates();
            }
            
            try
            {
                dest.Type = source.Type;
                // A null or empty source country keeps dest's existing country rather than erasing
                // it.
                if (!String.IsNullOrEmpty(source.CountryName))
                    dest.CountryName = source.CountryName;
                dest.StreetName = source.StreetName;
                dest.HouseNumber = source.HouseNumber;
                dest.ZipCode = source.ZipCode;
                dest.CityName = source.CityName;

                // The image is cloned, so dest does not share the source's Image instance.
                if (dest is IAddress && source is IAddress)
                {
                    (dest as IAddress).AdditionalInfo = (source as IAddress).AdditionalInfo;
                    (dest as IAddress).SetCoordinates(source.Latitude, source.Longitude, (source as IAddress).CoordinateReliability, source.AccuracyMeters);
                    (dest as IAddress).Image = (source as IAddress).Image != null ? ((source as IAddress).Image.Clone() as Image) : null;
                    (dest as IAddress).ImageConfirmation = (source as IAddress).ImageConfirmation;
                }
                else
                {
                    // For a plain IAddressCore, raw latitude, longitude and accuracy are assigned
                    // without any reliability value.
                    dest.Latitude = source.Latitude;
                    dest.Longitude = source.Longitude;
                    dest.AccuracyMeters = source.AccuracyMeters;
                }
            }
            finally
            {
                if (dest is IAddress)
                {
                    (dest as IAddress).EndUpdateCoordinates();
                    (dest as IAddress).EndUpdateAddress();
                }
            }
        }

        /// <summary>
        /// Gibt den Definitionslevel einer Address wieder.
        /// </summary>
        /// <returns>Level der Definition</returns>
        public static AddressDefinitionLevel GetDefinitionLevel(this IAddressCore address)
        {
            Boolean hasHouseNumber = !(string.IsNullOrWhiteSpace(address.HouseNumber));
            Boolean hasStreetName = !(string.IsNullOrWhiteSpace(address.StreetName));
            // True if either zip or city is non-blank, e.g. zip "8000" with a blank city still
            // counts as a region.
            Boolean hasRegionName = !(string.IsNullOrWhiteSpace(address.ZipCode) && string.IsNullOrWhiteSpace(address.CityName));
            // Checks run from most to least detailed. A house number without a street falls
            // through to ZipOrCity, and Region only needs RegionName to be non-null.
            if (hasHouseNumber && hasStreetName && hasRegionName)
                return AddressDefinitionLevel.Precise;
            else if (hasStreetName && hasRegionName)
                return AddressDefinitionLevel.Street;
            else if (hasRegionName)
                return AddressDefinitionLevel.ZipOrCity;
            else if (address.RegionName != null)
                return AddressDefinitionLevel.Region;
            else return AddressDefinitionLevel.Empty;
        }

        /// <summary>
        /// Gibt die Adresse als Skalar-Format wieder, z. B. für HTML Request
        /// </summary>
        /// <param name="separator">Trennzeichen zwischen den Adress-Komponenten</param>
        /// <param name="coordinatesAsAddress">Falls zutreffend, wird auch bei Koordinaten-Typ die Adresse statt der Koordinaten ausgegeben</param>
        /// <returns>Skalare Adressdaten, z. B. für HTML Request</returns>
        public static String ToSingleLine(this IAddressCore address, String separator = ", ", Boolean coordinatesAsAddress = false)
        {
            String singleLineAddr = string.Empty;
            // Coordinate-type addresses print as "lat, lng" unless coordinatesAsAddress is set.
            // The Empty level yields an empty string.
            if (address.Type == AddressType.Address || coordinatesAsAddress)
            {
                AddressDefinitionLevel level = GetDefinitionLevel(address);
                // Precise with ", " gives "street no, zip city, country". Null fields become empty
                // text inside the format.
                if (level == AddressDefinitionLevel.Precise)
                    singleLineAddr = String.Format("{0} {1}" + separator + "{2} {3}" + separator + "{4}", address.StreetName, address.HouseNumber, address.ZipCode, address.CityName, address.CountryName);
                else if (level == AddressDefinitionLevel.Street)
                    singleLineAddr = String.Format("{0}" + separator + "{1} {2}" + separator + "{3}", address.StreetName, address.ZipCode, address.CityName, address.CountryName);
                else if (level == AddressDefinitionLevel.ZipOrCity)
                    singleLineAddr = String.Format("{0} {1}" + separator + "{2}", address.ZipCode, address.CityName, address.CountryName);
                else if (level == AddressDefinitionLevel.Region)
                    singleLineAddr = String.Format("{0}" + separator + "{1}", address.RegionName, address.CountryName);
            }
            else
                singleLineAddr = String.Format(CultureInfo.InvariantCulture, "{0}" + separator + "{1}", address.Latitude, address.Longitude);

            // Trims only the outer whitespace. With a null CountryName the trailing space goes,
            // but the separator's comma stays.
            return singleLineAddr.Trim();
        }
    }
}
