namespace PririRa.Shared
{
    /// <summary>
    /// Enumeration for declaring who is precent at a protocol
    /// </summary>
    public enum Anwesend { Eigentuemerin = 1, Vertreter = 2, Auftraggeber = 4, Andere = 8 };
}
