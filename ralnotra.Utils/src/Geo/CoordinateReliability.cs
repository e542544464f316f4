namespace ralnotra.Utils.Geo
{
    public enum CoordinateReliability
    {
        /// <summary>
        /// Coordinates are currently unknown and need to be resolved
        /// </summary>
        Unresolved,

        /// <summary>
        /// Coordinates cannot (any longer) be resolved by geo database
        /// (address marked as no longer existing)
        /// </summary>
        Unresolvable,

        /// <summary>
        /// Coordinates are only an approximation (i.e. no precise coordinates can be found) 
        /// and may differ considerably.
        /// </summary>
        Approximation,

        /// <summary>
        /// Coordinates are resolved by a single source.
        /// They are considered to be reliable.
        /// </summary>
        SingleSource,

        /// <summary>
        /// Coordinates are confirmed by multiple sources and they are mutually consistent.
        /// They are considered to be highly reliable.
        /// </summary>
        MultiSource,

        /// <summary>
        /// Highest reliability: coordinates are entered manually.
        /// The assumption here is that the coordinates are correct and the address is wrong.
        /// (We assume that coordinates can be determined more accurately as the address might have
        /// written in a misleading way).
        /// </summary>
        ExplicitCoordinates
    }
}
