namespace Filters.Models
{
    /// <summary>
    /// The different filter element types.
    /// </summary>
    public enum FilterElementType
    {
        /// <summary>
        /// One member covers SSID or vendor, matching TryAddingSsidVendorFilter; ClientVendor stays
        /// separate.
        /// </summary>
        SsidOrVendor,
        ClientVendor,
        Mac,
        Channel,
        Rssi,
        DataRate
    }
}
