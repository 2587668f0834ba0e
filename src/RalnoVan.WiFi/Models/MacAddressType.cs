namespace RalnoVan.WiFi.Models
{
    /// <summary>
    /// What a MAC address addresses.
    /// </summary>
    public enum MacAddressType
    {
        /// <summary>
        /// MacAddress.ItsType picks Broadcast for all ones, Multicast when the group bit is set,
        /// and Unicast otherwise.
        /// </summary>
        Unicast,
        Multicast,
        Broadcast,
    }
}
