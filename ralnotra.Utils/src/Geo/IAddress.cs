using System.Drawing;

namespace ralnotra.Utils.Geo
{
    /// <summary>
    /// A Geo.Address comprises street name, house number, zip code and town
    /// </summary>
    public interface IAddress : IAddressCore
    {
        /// <summary>
        /// Defines the minimum granularity that levels are defined 
        /// (i.e. the finest granular level that part of the address information is available)
        /// </summary>
        AddressDefinitionLevel DefinitionLevel { get; }

        /// <summary>
        /// Additional information on the address (i.e. 'Second floor, bell rings partially only, ...')
        /// </summary>
        string AdditionalInfo { get; set; }

        /// <summary>
        /// returns i.e. "Luzern", not LUH or LU or 6006
        /// </summary>
        string RegionName { get; }

        /// <summary>
        /// Sets the address, overwriting existing data
        /// </summary>
        /// <param name="zip">The zip code</param>
        /// <param name="streetName">The name of the street</param>
        /// <param name="houseNumber">The house number</param>
        /// <param name="cityName">The name of the city. If empty/null, the region ('canton') will be used if possible</param>
        /// <param name="countryName">The name of the country. If empty, the enterprise's default country setting will be used</param>
        void SetAddress(string zip, string streetName, string houseNumber, string cityName = null, string countryName = null);

        /// <summary>
        /// Sets new coordinates
        /// </summary>
        /// <param name="latitude">Latitude of the coordinate</param>
        /// <param name="longitude">Longitude of the coordinate</param>
        /// <param name="reliability">Reliability of the coordinates</param>
        /// <param name="accuracyMeters">This defines the circle out of which the coordinates should have been taken</param>
        void SetCoordinates(double latitude, double longitude, CoordinateReliability reliability, int accuracyMeters = 0);

        /// <summary>
        /// Pauses updating of the address
        /// </summary>
		void BeginUpdateAddress();

        /// <summary>
        /// Ends updating of the address
        /// </summary>
		void EndUpdateAddress();

        /// <summary>
        /// Pauses updating of the coordinates
        /// </summary>
		void BeginUpdateCoordinates();

        /// <summary>
        /// Ends updating of the coordinates
        /// </summary>
		void EndUpdateCoordinates();

        /// <summary>
        /// The reliability of the coordinates
        /// </summary>
        CoordinateReliability CoordinateReliability { get; set; }

        #region Picture of the Address
        /// <summary>
        /// Image of the address
        /// </summary>
        Image Image { get; set; }

        /// <summary>
        /// Confirmation state of the image
        /// </summary>
        AddressImageConfirmation ImageConfirmation { get; set; }
        #endregion
    }
}
