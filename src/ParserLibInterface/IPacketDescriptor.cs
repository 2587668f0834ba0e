/*
 * Exposes one 802.11 frame's fields as properties, mostly read-only, with a few settable so code
 * that holds only the interface can assign vendor names, SSID and ESSID strings, problem flags and
 * a time delta.
 */
using System;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Interfaces;

namespace ParserLibInterface
{
    /// <summary>
    /// Describes an 802.11 packet.
    /// </summary>
    public interface IPacketDescriptor
    {
        double ItsAirTimeMs { get; }
        double ItsArbitrationTimeMs { get; }
        byte ItsBandwidth { get; }
        IMacAddress ItsBssidMacAddress { get; }
        /// <summary>
        /// Settable, unlike the BSSID MAC address beside it, so a vendor name can be assigned
        /// through the interface.
        /// </summary>
        string ItsBssidVendor { get; set; }
        uint ItsByteCount { get; }
        uint ItsChannel { get; }
        IMacAddress ItsClientMacAddress { get; }
        string ItsClientVendor { get; set; }
        double ItsDataRate { get; }
        IMacAddress ItsDestinationMacAddress { get; }
        ushort ItsDuration { get; }
        string ItsEssid { get; set; }
        byte ItsFlags { get; }
        uint ItsFrameSubtype { get; }
        uint ItsFrameSupertype { get; }
        uint ItsFrameType { get; }
        long ItsMicroseconds { get; }
        byte ItsNss { get; }
        uint ItsPacketCount { get; }
        uint ItsPayloadLength { get; }
        PhyTypeEnum ItsPhyType { get; }
        /// <summary>
        /// Settable, so a consumer can record problem bits on a descriptor, while ItsFlags stays
        /// read-only.
        /// </summary>
        byte ItsProblemFlags { get; set; }
        uint ItsReason { get; }
        IMacAddress ItsReceiverMacAddress { get; }
        bool ItsRetryFlag { get; }
        int ItsRssi { get; }
        uint ItsSecondsSinceEpoch { get; }
        IMacAddress ItsSourceMacAddress { get; }
        string ItsSsid { get; set; }
        /// <summary>
        /// The only time member with a setter; ItsTimeStamp, ItsMicroseconds and
        /// ItsSecondsSinceEpoch are read-only.
        /// </summary>
        TimeSpan ItsTimeDelta { get; set; }
        DateTime ItsTimeStamp { get; }
        IMacAddress ItsTransmitterMacAddress { get; }
    }
}
