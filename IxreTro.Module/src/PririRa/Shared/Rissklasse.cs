namespace PririRa.Shared
{
    /// <summary>
    /// Enumeration for crack class definitions
    /// </summary>
    public enum Rissklasse { Uebrig=0, Fein, Mittel, Breit, Klaffend, Unspecified };
}
