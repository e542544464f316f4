namespace PririRa.Shared
{
    /// <summary>
    /// Enumeration for specifing the orientation of buildings and rooms (Nord, Süd, Ost, West, Unspecified)
    /// </summary>
    public enum Ausrichtung { Nord=0, Süd, Ost, West, Unspecified };
}
