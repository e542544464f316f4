namespace ralnotra.Utils.Geo
{
    /// <summary>
    /// Defines if an address is defined by a 'standard' address comprising street name, house number, city, country, etc.
    /// or if it is solely defined by it's (non-rounded) coordinates
    /// </summary>
    public enum AddressType
    {
        /// <summary>
        /// A regular address comprising any combination of street name, house number, city, country etc.
        /// </summary>
        Address,

        /// <summary>
        /// A set of (non-rounded) coordinates
        /// </summary>
        Coordinates
    }
}
