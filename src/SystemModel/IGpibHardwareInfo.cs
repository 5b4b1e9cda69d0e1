namespace NationalInstruments.Gpib.SystemDesign.SystemModel
{
    /// <summary>
    /// Static metadata for one GPIB board type, as the info classes in GpibPciInfo.cs expose it.
    /// </summary>
    internal interface IGpibHardwareInfo
    {
        /// <summary>
        /// Short name; it is also the local name of the board's catalog item.
        /// </summary>
        string ShortName { get; }

        /// <summary>
        /// Name under which discovery reports the board.
        /// </summary>
        string DiscoveryName { get; }

        /// <summary>
        /// Localized product family name.
        /// </summary>
        string ProductFamilyName { get; }

        /// <summary>
        /// Localized display name.
        /// </summary>
        string DisplayName { get; }
    }
}
