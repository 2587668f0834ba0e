/*
 * Lists the members MacAddress implements, and MacAddress compares and equates addresses by
 * ItsUlongValue, which toLong also returns.
 */
using RalnoVan.WiFi.Models;

namespace RalnoVan.WiFi.Interfaces
{
    /// <summary>
    /// An 802.11 MAC address.
    /// </summary>
    public interface IMacAddress
    {
        byte[] ItsBytes { get; }
        MacAddressType ItsType { get; }
        ulong ItsUlongValue { get; }
        ulong ItsUlongRadioValue { get; }
        int CompareTo(IMacAddress other);
        ulong toLong();
    }
}
