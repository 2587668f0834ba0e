namespace RalnoVan.WiFi.Enums
{
    /// <summary>
    /// The 802.11 PHY kinds (the values of PacketData.Model.Enum.PhyType).
    /// </summary>
    public enum PhyTypeEnum
    {
        /// <summary>
        /// Each value is a distinct bit.
        /// </summary>
        A = 1,
        B = 2,
        G = 4,
        N = 8,
        Ac = 16,
        Unknown = 32,
    }
}
