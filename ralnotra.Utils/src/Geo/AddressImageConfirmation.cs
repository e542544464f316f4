namespace ralnotra.Utils.Geo
{
    /// <summary>
    /// Confirmation state of the image of an address
    /// </summary>
    public enum AddressImageConfirmation
    {
        /// <summary>
        /// No image available
        /// </summary>
        NoImage,

        /// <summary>
        /// A file might exist, but no confirmation was saved
        /// </summary>
        Unknown,

        /// <summary>
        /// Confirmed correct
        /// </summary>
        ConfirmedCorrect,

        /// <summary>
        /// Confirmed wrong
        /// </summary>
        ConfirmedWrong
    }
}
