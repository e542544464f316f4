namespace ralnotra.Utils.Geo
{
    /// <summary>
    /// Fahrbezogene Informationen, die von einem GeoDataProvider zurückgegeben werden
    /// </summary>
    public class DrivingInfos
    {
        /// <summary>
        /// GeoDataProvider
        /// </summary>
        public IGeoDataProvider Provider { get; set; }
        /// <summary>
        /// Fahzeit in Minuten
        /// </summary>
        public int DrivingTimeMinutes { get; set; }
        /// <summary>
        /// Entfernung in Meter
        /// </summary>
        public int DrivingDistanceMeters { get; set; }
    }
}
