using System;

namespace ralnotra.Utils.Geo
{
    /// <summary>
    /// Geographischee Koordinaten
    /// </summary>
    public class GeoCoordinate
    {
        /// <summary>
        /// Initialisiert eine neue GeoCoordinate-Instanz.
        /// </summary>
        public GeoCoordinate() { }
        /// <summary>
        /// Initialisiert eine neue GeoCoordinate-Instanz.
        /// </summary>
        /// <param name="latitude">Breitengrad</param>
        /// <param name="longitude">Längengrad</param>
        public GeoCoordinate(double latitude, double longitude)
        {
            this.Latitude = latitude;
            this.Longitude = longitude;
        }

        /// <summary>
        /// Breitengrad
        /// </summary>
        public double Latitude { get; set; }
        /// <summary>
        /// Längengrad
        /// </summary>
        public double Longitude { get; set; }

        /// <summary>
        /// Gibt an, ob es sich bei den Koordinaten nur um einen Näherungswert (z. B. Stadt/Region-Ebene) oder eine präzise Position (Adresse/Straße-Ebene) handelt
        /// </summary>
        public Boolean Approximation { get; set; }

        /// <summary>
        /// Gibt die Entfernung von Diesem-Standort zu einem anderen Standort in Metern an.
        /// </summary>
        /// <param name="other">Anderer Standort (GeoCoordinate)</param>
        /// <returns>Entfernung in Meter</returns>
        public double DistanceTo(GeoCoordinate other)
        {
            var earthRadius = 6371000; //Meter
            var dLat = toRadian(other.Latitude - this.Latitude);
            var dLng = toRadian(other.Longitude - this.Longitude);
            var a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) + Math.Cos(toRadian(this.Latitude)) * Math.Cos(toRadian(other.Latitude)) * Math.Sin(dLng / 2) * Math.Sin(dLng / 2);
            var c = 2 * Math.Asin(Math.Min(1, Math.Sqrt(a)));
            var dist = Math.Abs(earthRadius * c);
            return dist;
        }
        private double toRadian(double val)
        {
            return (Math.PI / 180) * val;
        }

        /// <summary>
        /// Gibt an, ob die Koordinatenwerte = 0 sind
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                return (this.Longitude == 0 && this.Latitude == 0);
            }
        }
    }
}
