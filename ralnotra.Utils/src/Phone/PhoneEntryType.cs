namespace ralnotra.Utils.Phone
{
    /// <summary>
    /// The entry type for the phone list
    /// </summary>
    public enum PhoneEntryType
    {
        /// <summary>
        /// Type unknown
        /// </summary>
        Unknown,
        /// <summary>
        /// A person (can of course still have some relation to an organisation)
        /// </summary>
        Person,
        /// <summary>
        /// An organisation
        /// </summary>
        Organisation
    }
}
