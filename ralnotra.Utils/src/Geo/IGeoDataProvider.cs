namespace ralnotra.Utils.Geo
{
    public interface IGeoDataProvider
    {
        /// <summary>
        /// Quality/validity of geolocation information (0-100%), generally, lower values means older data
        /// </summary>
        int GeoLocationQuality { get; }

        /// <summary>
        /// Quality/validity of image material, lower values means older data
        /// </summary>
        int AddressImageQuality { get; }

        /// <summary>
        /// Gets all the available coordinates for a specific address
        /// </summary>
        /// <param name="address">The address to find the coordinates for</param>
        /// <returns>Result helper containing the result set</returns>
        CoordinateResultHelper AddressToCoordinates(IAddress address);

        /// <summary>
        /// Gets all the available coordinates for an address defined by a single line of text
        /// </summary>
        /// <param name="singleLineAddress">The address to find the coordinates for</param>
        /// <returns>Result helper containing the result set</returns>
        CoordinateResultHelper AddressToCoordinates(string singleLineAddress);

        /// <summary>
        /// Gets all available addresses for the specified coordinates
        /// </summary>
        /// <param name="address">An address containing the longitude/latitude properties</param>
        /// <returns>ReslutHelper containing matching address information</returns>
        AddressResultHelper CoordinatesToAddress(IAddressCore address);

        /// <summary>
        /// Searches for the image material for a specific address
        /// </summary>
        /// <param name="address">The address to find image material for</param>
        /// <returns>Result helper containing all matching images</returns>
        ImageResultHelper GetAddressImage(IAddress address);

        /// <summary>
        /// Gets all driving information infos between two sets of coordinates
        /// </summary>
        /// <param name="start">The starting point of the trip</param>
        /// <param name="destination">The destination of the trip</param>
        /// <returns>List of driving infos per available route, sorted ascending by total travel time + total travel distance</returns>
        DrivingInfos GetDrivingInfos(IAddressCore start, IAddressCore destination);
    }
}
