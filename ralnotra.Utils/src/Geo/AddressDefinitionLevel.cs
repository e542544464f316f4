namespace ralnotra.Utils.Geo
{
    public enum AddressDefinitionLevel
    {
        /// <summary>
        /// Conveys no information, not even a region
        /// </summary>
        Empty = 0,

        /// <summary>
        /// Only a region was specified
        /// </summary>
        Region = 1,

        /// <summary>
        /// The zip code and/or the city name is specified
        /// </summary>
        ZipOrCity = 2,

        /// <summary>
        /// A street name alonst without any house number is specified
        /// </summary>
        Street = 3,

        /// <summary>
        /// The address is defined at least up to the house number
        /// </summary>
        Precise = 4
    }
}
