namespace PririRa.Shared
{
    /// <summary>
    /// Enumeration for the orientation (Schriftlich, Mündlich, Auftraggeber)
    /// </summary>
    public enum Orientierung { Schriftlich = 1, Muendlich = 2, Auftraggeber = 4 };
}
