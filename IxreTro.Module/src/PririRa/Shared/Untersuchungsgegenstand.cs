namespace PririRa.Shared
{
    /// <summary>
    /// Enumeration to specify what is being examined
    /// </summary>
    public enum Untersuchungsgegenstand {
        Erschuetterungen=0x0001,
        Risse=0x0002,
        Verschmutzungsgrad=0x0004,
        Fahrspuren=0x0008,
        Schaeden=0x0010,
        Allgemein=0x0020,
        Feuchtigkeit=0x0040,
        Setzungen=0x0080,
        Andere=0x0100,
        Andere2=0x0200
    };
}
