using System;
using System.Linq;

namespace ralnotra.Utils.Geo
{
    /// <summary>
    /// Represents an address that may but may not include coordinates
    /// </summary>
    public interface IAddressCore
    {
        /// <summary>
        /// Defines if this is a regular Address object or if it is solely defined by it's coordinates
        /// </summary>
        AddressType Type { get; set; }

        /// <summary>
        /// The name of the region ('canton') 
        /// </summary>
        string RegionName { get; }

        #region Addressing
        /// <summary>
        /// The name of the street. If empty, specify at least zipcode
        /// </summary>
		string StreetName { get; set; }

        /// <summary>
        /// The house number
        /// </summary>
		string HouseNumber { get; set; }

        /// <summary>
        /// The zip code. If empty, specify at least the streetname
        /// </summary>
		string ZipCode { get; set; }

        /// <summary>
        /// The city. If empty, specify somethign else.
        /// </summary>
        string CityName { get; set; }

        /// <summary>
        /// The country. If empty, the given default will be used if possible, 
        /// subject to available addresses from the geodatabase
        /// </summary>
		string CountryName { get; set; }
        #endregion

        #region Coordinates
        /// <summary>
        /// The latitude component (Breitengrad) of the coordinate
        /// </summary>
		double Latitude { get; set; }

        /// <summary>
        /// The longitude component (Längengrad) of the coordinate
        /// </summary>
		double Longitude { get; set; }

        ///<summary>
        ///The accuracy of the coordinates
        ///</summary>
        int AccuracyMeters { get; set; }
        #endregion
    }
}
