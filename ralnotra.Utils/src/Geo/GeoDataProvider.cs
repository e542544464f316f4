using System;
using System.Drawing;
using ralnotra.Utils.Helpers;

namespace ralnotra.Utils.Geo
{
    /// <summary>
    /// Hilfsklasse die Infos eines Bildabfrage-Tasks enthält.
    /// </summary>
    public class ImageResultHelper
    {
        /// <summary>
        /// Geodaten-Provider
        /// </summary>
        public IGeoDataProvider Provider { get; set; }
        /// <summary>
        /// Gibt das Bild zurück
        /// </summary>
        public Image Image { get; set; }
    }

    /// <summary>
    /// Hilfsklasse, die die Infos der Geo-Koordinatenabfrage beinhaltet
    /// </summary>
    public class CoordinateResultHelper
    {
        /// <summary>
        /// GeoDataProvider
        /// </summary>
        public IGeoDataProvider Provider { get; set; }
        /// <summary>
        /// Geokoordinaten
        /// </summary>
        public GeoCoordinate Coordinate { get; set; }
        /// <summary>
        /// Anzahl weiterer Ergebnisse, die dieses Ergebnis bestätigen
        /// </summary>
        public int IdenticalResultsCount { get; set; }
    }

    /// <summary>
    /// Hilfsklasse, die die Infos der Adressenabfrage aufgrund von Koordinaten beinhaltet
    /// </summary>
    public class AddressResultHelper
    {
        /// <summary>
        /// GeoDataProvider
        /// </summary>
        public IGeoDataProvider Provider { get; set; }
        /// <summary>
        /// Gibt an, ob Abfrage erfolgreich war
        /// </summary>
        public bool Success { get; set; }
        /// <summary>
        /// Strasse
        /// </summary>
        public string StreetName { get; set; }
        /// <summary>
        /// HNr
        /// </summary>
        public string HouseNumber { get; set; }
        /// <summary>
        /// PLZ
        /// </summary>
        public string ZipCode { get; set; }
        /// <summary>
        /// Ort
        /// </summary>
        public string CityName { get; set; }
        /// <summary>
        /// Land
        /// </summary>
        public string CountryName { get; set; }

        /// <summary>
        /// Wandelt die eigenschaften des Result-Objekts in eine vergleichbare standardisierte Form um. String wird für Vergleich verwendet.
        /// </summary>
        public string NormalizedForm
        {
            get
            {
                return this.StreetName.AvoidNull().ToLower().Trim() +
                       this.HouseNumber.AvoidNull().Trim().Replace(" ", "").ToLower() +
                       this.ZipCode.AvoidNull().ToLower().Trim() +
                       this.CityName.AvoidNull().ToLower().Trim() +
                       this.CountryName.AvoidNull().Trim().ToLower();
            }
        }

        /// <summary>
        /// Anzahl identische Ergebnisse
        /// </summary>
        public int IdenticalResultsCount { get; set; }
    }
}
